using System.Collections.Generic;
using DocGenerator.Core.ViewModels.Templates;

namespace DocGenerator.Core.ViewModels.Factory
{
    /// <summary>
    /// A drop-down list field. A child list (ParentDropdown set, ClearItems true) shows only the
    /// options of AllItems whose DisplayFor is the parent's value.
    /// </summary>
    public class DocGeneratorComboboxListViewModel : DocGeneratorListViewModel
    {
        public string ParentDropdown { get; set; }

        public bool ClearItems { get; set; }

        public List<DocGeneratorListOptionViewModel> AllItems { get; set; } = new List<DocGeneratorListOptionViewModel>();
    }

    /// <summary>
    /// A list field of check boxes.
    /// </summary>
    public class DocGeneratorCheckBoxViewModel : DocGeneratorListViewModel
    {
        public const string CheckboxSeparator = ";";
    }

    /// <summary>
    /// A list field of radio buttons.
    /// </summary>
    public class DocGeneratorRadioButtonViewModel : DocGeneratorListViewModel
    {
    }
}
