using System.Collections.Generic;

namespace DocGenerator.Core.ViewModels.Factory
{
    /// <summary>
    /// Something whose choice depends on the values of other fields.
    /// </summary>
    public interface IDependable
    {
        List<DependentValue> DependentValues { get; }
    }

    /// <summary>
    /// A condition: the field ControlField holds ControlValue. Separate conditions decide alone.
    /// </summary>
    public class DependentValue
    {
        public string ControlField { get; set; }

        public string ControlValue { get; set; }

        public bool Separate { get; set; }

        public bool Passed { get; set; }
    }

    /// <summary>
    /// A value a field takes when its conditions on other fields pass.
    /// </summary>
    public class DefaultValue : IDependable
    {
        public string Value { get; set; }

        public List<DependentValue> DependentValues { get; set; } = new List<DependentValue>();
    }
}
