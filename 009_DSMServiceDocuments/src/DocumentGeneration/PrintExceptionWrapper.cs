/*
 * Exception carrying a printer failure as its inner exception under a fixed message.
 */
using System.Printing;
using System;

namespace DSMServiceDocuments.DocumentGeneration
{
    public class PrintExceptionWrapper : Exception
    {
        public PrintExceptionWrapper(Exception e) : base("Printer exception", e)
        {
        }
    }
}
