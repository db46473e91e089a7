/*
 * Holds one application setting as plain data: an optional server id, an application name, two key
 * strings, a value and two flags, all set through one constructor and writable afterwards.
 */
namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class ApplicationSettingContract
    {
        public ApplicationSettingContract(
            long? serverId,
            bool isTechnicianSpecific,
            string application,
            string key1,
            string key2,
            string value,
            bool dataHasChanged)
        {
            this.ServerId = serverId;
            this.IsTechnicianSpecific = isTechnicianSpecific;
            this.Application = application;
            this.Key1 = key1;
            this.Key2 = key2;
            this.Value = value;
            this.DataHasChanged = dataHasChanged;
        }

        /// <summary>
        /// Nullable, so a setting can be built without a server id; nothing in this class fills one
        /// in.
        /// </summary>
        public long? ServerId { get; set; }

        public bool IsTechnicianSpecific { get; set; }

        public string Application { get; set; }

        public string Key1 { get; set; }

        public string Key2 { get; set; }

        public string Value { get; set; }

        public bool DataHasChanged { get; set; }
    }
}
