/*
 * A technician task tied to a file path, with a type and name, a Result string, and flags for
 * completion and for an error.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface ITechnicianTask : IEntity<ITechnicianTask>, IValidate
    {
        #region Properties

        string FilePath { get; set; }

        string Type { get; set; }

        string Name { get; set; }

        string Result { get; set; }

        bool ErrorOccurred { get; set; }

        bool Complete { get; set; }

        #endregion Properties
    }
}
