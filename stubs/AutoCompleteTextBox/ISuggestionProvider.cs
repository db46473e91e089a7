// Stand-in for AutoCompleteTextBox.Editors.ISuggestionProvider: what an auto-complete box asks for its suggestions.
using System.Collections;

namespace AutoCompleteTextBox.Editors
{
    public interface ISuggestionProvider
    {
        IEnumerable GetSuggestions(string filter);
    }
}
