/*
 * Carries one application setting between client and server as a flat record. The constructor
 * copies every argument into a settable property without checks, so nulls pass through unchanged
 * and a null ServerId or LastUpdateTimeUtc stays null rather than taking a default.
 */
using System;

namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class ApplicationSettingContract
    {
        public long? ServerId { get; set; }
        public bool IsTechnicianSpecific { get; set; }
        public String Application { get; set; }
        public String Key1 { get; set; }
        public String Key2 { get; set; }
        public String Value { get; set; }
        public Boolean DataHasChanged { get; set; }
        public DateTime? LastUpdateTimeUtc { get; set; }

        /// <summary>
        /// The arguments are positional, so callers must keep this order, with key1 before key2.
        /// </summary>
        public ApplicationSettingContract(long? serverId, bool isTechnicianSpecific, string application, string key1, string key2, string value, bool dataHasChanged, DateTime? lastUpdateTimeUtc)
        {

            ServerId = serverId;
            IsTechnicianSpecific = isTechnicianSpecific;
            Application = application;
            Key1 = key1;
            Key2 = key2; ;
            Value = value;
            DataHasChanged = dataHasChanged;
            LastUpdateTimeUtc = lastUpdateTimeUtc;
        }
    }
}
