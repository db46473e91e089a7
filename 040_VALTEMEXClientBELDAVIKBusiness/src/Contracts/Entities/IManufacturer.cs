/*
 * Declares a validatable manufacturer referenced by IDevice and IModel. It has a name, a get-only
 * DisplayedName, an optional server ID, a Status and an Approved flag.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    public interface IManufacturer : IEntity<IManufacturer>, IValidate
    {
        string Name
        {
            get; set;
        }

        /// <summary>
        /// This property is get-only, so implementers derive it and callers cannot set it.
        /// </summary>
        string DisplayedName
        {
            get;
        }

        System.Nullable<long> ServerId
        {
            get; set;
        }

        Status Status
        {
            get; set;
        }

        bool Approved
        {
            get; set;
        }
    }
}
