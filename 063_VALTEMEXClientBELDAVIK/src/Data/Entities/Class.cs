using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    /// <summary>
    /// Represent weight classes of the weighing technology.
    /// http://en.wikipedia.org/wiki/OIML_class
    /// </summary>
    public class Class : DataEntityBase<IClass>, IClass
    {
        /// <summary>
        /// Empty name is distinct from N/A, so a blank class and an explicitly not-applicable class
        /// compare differently.
        /// </summary>
        public const string CLASS_EMPTY_NAME = "";
        public const string CLASS_I_NAME = "I";
        public const string CLASS_II_NAME = "II";
        public const string CLASS_III_NAME = "III";
        public const string CLASS_IIII_NAME = "IIII";
        public const string CLASS_NA_NAME = "N/A";
        /// <summary>
        /// IIIL and IIIHD are extra names beyond the four numbered classes; comparisons against
        /// Name must match these strings exactly.
        /// </summary>
        public const string CLASS_IIIL_NAME = "IIIL";
        public const string CLASS_IIIHD_NAME = "IIIHD";

        /// <summary>
        /// Gets or sets the name of the Class.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public virtual string Name { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public Class()
        { }
    }
}
