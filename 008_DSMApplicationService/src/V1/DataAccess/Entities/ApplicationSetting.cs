/*
 * Maps one row of the ApplicationSetting table for Dapper.Contrib; counters use it with Key1
 * "Counter", Key2 set to the counter name and Value holding the number as invariant text.
 */
using System;
using Dapper.Contrib.Extensions;

namespace DSMApplication.Service.V1.DataAccess.Entities
{
    [Table("ApplicationSetting")]
    public class ApplicationSetting
    {
        /// <summary>
        /// Dapper.Contrib treats a [Key] property as database-generated and leaves it out of
        /// inserts.
        /// </summary>
        [Key]
        public long ApplicationSettingId { get; set; }
        public bool IsTechnicianSpecific { get; set; }
        public string Application { get; set; }
        public string Key1 { get; set; }
        public string Key2 { get; set; }
        public string Value { get; set; }
        public bool DataHasChanged { get; set; }
        public DateTime LastUpdateTimeUtc { get; set; }

        public override string ToString()
        {
            return $"id:{ApplicationSettingId}, key1:{Key1}, key2:{Key2}, value:{Value}, lastUpdate:{LastUpdateTimeUtc}";
        }
    }
}
