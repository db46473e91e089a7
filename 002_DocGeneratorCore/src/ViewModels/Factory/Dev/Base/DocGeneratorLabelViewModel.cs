using DocGenerator.Core.ViewModels.Templates;

namespace DocGenerator.Core.ViewModels.Factory.Dev.Base
{
    /// <summary>
    /// A text shown on the form, optionally bold.
    /// </summary>
    public class DocGeneratorLabelViewModel : DocGeneratorControlViewModel
    {
        public bool Bold { get; set; }
    }
}
