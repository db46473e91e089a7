/*
 * A specification attached to a device, holding its content as an XmlDocument plus certificate and
 * source strings, a nullable ServerId and an IsDeleted flag.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;
    using System.Xml;

    #endregion

    public interface ISpecification : IEntity<ISpecification>, IValidate
    {
        IDevice Device { get; set; }

        long? ServerId { get; set; }

        string Certificate { get; set; }

        string Source { get; set; }

        XmlDocument Data { get; set; }

        bool IsDeleted { get; set; }
    }
}
