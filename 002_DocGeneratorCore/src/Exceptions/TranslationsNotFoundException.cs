using System;

namespace DocGenerator.Core.Exceptions
{
    /// <summary>
    /// No translation file was found for the DocGenerator (the sync has not brought them yet).
    /// </summary>
    public class TranslationsNotFoundException : Exception
    {
        public TranslationsNotFoundException()
            : base("No translations could be found.")
        {
        }
    }
}
