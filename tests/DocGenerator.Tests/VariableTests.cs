using DocGenerator.Core.Common;
using Xunit;

namespace DocGenerator.Tests
{
    public class VariableTests
    {
        /// <summary>
        /// A formula whose field names share a prefix (w and w2) is evaluated with each field's own
        /// value.
        /// </summary>
        [Fact]
        public void FormulaWithFieldNamesSharingAPrefixUsesEachFieldsValue()
        {
            var variable = new Variable { Name = "total" };
            variable.MathAction = "w*w2";
            variable.AssignDependentValue("w", 3m, false);
            variable.AssignDependentValue("w2", 4m, false);

            variable.CalculateEquation();

            Assert.Equal(12m, variable.Value);
        }
    }
}
