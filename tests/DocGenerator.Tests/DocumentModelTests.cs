using System;
using System.IO;
using System.Linq;
using DocGenerator.Core.AutoMapperUtils;
using DocGenerator.Core.Common;
using Xunit;

namespace DocGenerator.Tests
{
    /// <summary>
    /// The DocGenerator model job below the views (Mono has no WPF, and the control view models
    /// hold WPF types): the template is read by XmlReportGeneratorReader into its model, the
    /// calculated control's variable evaluates its NCalc formula from the other controls' values
    /// the way DocGeneratorNumericViewModel feeds it, and a saved document is read back.
    /// </summary>
    public class DocumentModelTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "docgen-" + Guid.NewGuid().ToString("N"));

        private const string Template =
@"<report>
  <TemplateName>Cal</TemplateName>
  <ReportName>Calibration</ReportName>
  <page name='p1' label='Page 1'>
    <section name='s1' label='Section 1'>
      <subsection name='ss1' label='Sub 1'>
        <numeric name='weight' label='Weight' variable='a' variableDependent='c' value='2.5' />
        <numeric name='factor' label='Factor' variable='b' variableDependent='c' value='4' />
        <numeric name='result' label='Result' variable='c' action='a*b+1' autoCalculate='true' />
      </subsection>
    </section>
  </page>
</report>";

        private const string Saved =
@"<report>
  <TemplateName>Cal</TemplateName>
  <lastPageIndex>0</lastPageIndex>
  <control><name>result</name><enabled>True</enabled><isPrintable>True</isPrintable><isVisible>True</isVisible><value>11</value></control>
</report>";

        public DocumentModelTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void TemplateIsReadCalculatedControlEvaluatesAndSavedDataReadsBack()
        {
            var templatePath = Path.Combine(_dir, "cal.xml");
            File.WriteAllText(templatePath, Template);

            XmlReportGeneratorReader.LoadDocument(templatePath, false);
            var definition = XmlReportGeneratorReader.ReportDefinition;
            Assert.Equal("Cal", definition.TemplateName);
            var numerics = definition.Pages.Single().Sections.Single().SubSections.Single().Items.OfType<NumericControl>().ToList();
            Assert.Equal(3, numerics.Count);

            // As DocGeneratorNumericViewModel.ApplyProperties registers each control's variable,
            // and its Value setter hands the value to the dependent (calculated) variable.
            var variables = numerics.Select(n => new Variable { Name = n.Variable, Value = n.Value, MathAction = n.Action, AutoCalculation = n.AutoCalculate }).ToList();
            var result = variables.Single(v => v.Name == "c");
            foreach (var input in numerics.Where(n => n.VariableDependent == "c"))
                result.AssignDependentValue(input.Variable, input.Value, input.AutoCalculate);
            result.CalculateEquation();
            Assert.Equal(11m, result.Value);

            var savedPath = Path.Combine(_dir, "saved.xml");
            File.WriteAllText(savedPath, Saved);
            XmlReportGeneratorReader.DocPath = savedPath;
            Assert.True(XmlReportGeneratorReader.CheckIfFileExists());
            var data = XmlReportGeneratorReader.ReadDataFile();
            Assert.Equal("11", data.control.Single(c => c.Name == "result").Value);
        }
    }
}
