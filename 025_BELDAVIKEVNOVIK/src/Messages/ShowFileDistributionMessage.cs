/*
 * MVVM Light messenger message carrying an optional Search string; the parameterless constructor
 * leaves Search null for receivers to handle.
 */
using GalaSoft.MvvmLight.Messaging;

namespace BELDAVIK.EVNOVIK.Messages
{
    public class ShowFileDistributionMessage : MessageBase
    {
        public ShowFileDistributionMessage()
        { }

        public ShowFileDistributionMessage(string search)
        {
            Search = search;
        }

        public string Search { get; set; }
    }
}
