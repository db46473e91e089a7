/*
 * Downloads printout definitions and reports per-file progress and errors through events.
 */
using System;

namespace DSMSync.Processes.StiPrintoutDefinition
{
    public interface IStiPrintoutDefDownloader
    {
        event EventHandler<ErrorEventArgs> Error;

        event EventHandler<FileProgressEventArgs> FileProgress;

        int Download();
    }
}
