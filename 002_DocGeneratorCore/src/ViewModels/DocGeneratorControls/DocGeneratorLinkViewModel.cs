using DocGenerator.Core.ViewModels.Templates;

namespace DocGenerator.Core.ViewModels.DocGeneratorControls
{
    /// <summary>
    /// A hyperlink field: its value is the service library file it opens.
    /// </summary>
    public class DocGeneratorLinkViewModel : DocGeneratorControlViewModel<string>
    {
        public string ServiceLibraryFile { get; set; }

        public override string ValueString => Value;

        public override void AssignValue(string valToAssign)
        {
            Value = valToAssign;
        }
    }
}
