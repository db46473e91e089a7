/*
 * Lets a configuration section hold a list of child elements named Exception, each parsed into an
 * ExceptionHandler and keyed by its ExceptionType.
 */
using System.Configuration;

namespace VALTEMEX.Core
{
    [ConfigurationCollection(typeof(ExceptionHandler), AddItemName = ElementItemName, CollectionType = ConfigurationElementCollectionType.BasicMap)]
    public class ExceptionHandlerCollection : ConfigurationElementCollection
    {
        private const string ElementItemName = "Exception";

        protected override ConfigurationElement CreateNewElement()
        {
            return new ExceptionHandler();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ExceptionHandler)element).ExceptionType;
        }

        /// <summary>
        /// In a BasicMap collection the child elements carry this name instead of add, and
        /// IsElementName must accept the same name for those elements to be recognized.
        /// </summary>
        protected override string ElementName
        {
            get
            {
                return ElementItemName;
            }
        }

        protected override bool IsElementName(string elementName)
        {
            return elementName == ElementItemName;
        }
    }
}
