/*
 * Stores one setting value under an application name and two keys, Key1 and Key2. ServerId is
 * nullable, so an entry can exist with no server identifier. DataHasChanged is a plain flag that
 * nothing in this class sets on its own.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Data.Common;

using VALTEMEX.Client.BELDAVIK.Data.Entities.Base;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Database;
using VALTEMEX.Data.Core.DependencyInjection;
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Data.Core.Model;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ApplicationSetting : DataEntityBase<IApplicationSetting>, IApplicationSetting
    {
        public virtual long? ServerId { get; set; }
        public virtual bool IsTechnicianSpecific { get; set; }
        public virtual string Application { get; set; }
        public virtual string Key1 { get; set; }
        public virtual string Key2 { get; set; }
        public virtual string Value { get; set; }
        public virtual bool DataHasChanged { get; set; }
    }

}
