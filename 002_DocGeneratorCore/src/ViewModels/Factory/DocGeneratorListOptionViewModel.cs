using System.Collections.Generic;
using DocGenerator.Core.ViewModels.Templates;
using VALTEMEX.WPF.Core.Common;
using VALTEMEX.WPF.Core.ViewModels;

namespace DocGenerator.Core.ViewModels.Factory
{
    /// <summary>
    /// One option of a list field: its name (the stored value), its shown label, the group and
    /// field it affects, and the parent value it is shown for in a child list.
    /// </summary>
    public class DocGeneratorListOptionViewModel : BaseViewModel, IDependable
    {
        private bool _checked;

        public string Name { get; set; }

        public string Label { get; set; }

        public string Group { get; set; }

        public string DisplayFor { get; set; }

        public string AffectsOnName { get; set; }

        public ValidatedBaseViewModel AffectsOn { get; set; }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                RaisePropertyChanged(() => Checked);
            }
        }

        public List<DependentValue> DependentValues { get; set; } = new List<DependentValue>();

        public DocGeneratorListViewModel MainListVM { get; set; }

        private string _labelKey;

        /// <summary>
        /// A label written as TRANSLATE[key] shows the translation of key.
        /// </summary>
        public void UpdateTranslation(ObservableDictionary<string, string> translation)
        {
            if (_labelKey == null)
                _labelKey = Label ?? Name;
            var m = System.Text.RegularExpressions.Regex.Match(_labelKey ?? string.Empty, "^TRANSLATE\\[([a-zA-Z0-9]+)\\]$");
            if (m.Success && translation.ContainsKey(m.Groups[1].Value))
                Label = translation[m.Groups[1].Value];
            RaisePropertyChanged(() => Label);
        }
    }
}
