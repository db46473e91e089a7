using System.Windows.Input;
using DocGenerator.Core.ViewModels.Templates;

namespace DocGenerator.Core.ViewModels.DocGeneratorControls
{
    /// <summary>
    /// A button of the form: it holds no value and runs MainCommand.
    /// </summary>
    public class DocGenatorButtonViewModel : DocGeneratorControlViewModel
    {
        public override string ValueString => string.Empty;

        public virtual ICommand MainCommand => null;
    }
}
