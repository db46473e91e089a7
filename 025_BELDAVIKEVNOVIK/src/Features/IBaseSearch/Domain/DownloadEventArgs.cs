/*
 * Base event data for download events; it identifies the download by CustomerLo and SerialNumber,
 * both fixed at construction.
 */
using System;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.Domain
{
    public class DownloadEventArgs : EventArgs
    {
        public string CustomerLo { get; }

        public string SerialNumber { get; }

        public DownloadEventArgs(string customerLo, string serialNumber)
        {
            CustomerLo = customerLo;
            SerialNumber = serialNumber;
        }
    }
}
