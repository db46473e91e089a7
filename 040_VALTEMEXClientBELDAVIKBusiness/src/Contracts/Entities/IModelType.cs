namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using System.Collections.Generic;
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Cacheable model type, with its per-language names.
    /// </summary>
    public interface IModelType : IEntity<IModelType>, ICacheable
    {
        string Name
        {
            get; set;
        }

        /// <summary>
        /// Localized descriptions; lookups should expect at most one per language.
        /// </summary>
        IList<IModelTypeLocalization> Localizations
        {
            get; set;
        }

        /// <summary>
        /// Name in the language the device list was asked for; DeviceProcess fills it.
        /// </summary>
        string LocalizedName { get; set; }
    }
}
