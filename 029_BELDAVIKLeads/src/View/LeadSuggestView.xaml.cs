using System.Windows;

namespace BELDAVIK.Leads.View
{
    /// <summary>
    /// Asks whether to create a sales lead: ShowDialog returns true for yes, false for no.
    /// </summary>
    public partial class LeadSuggestView : Window
    {
        public LeadSuggestView()
        {
            InitializeComponent();
            Title = BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SALESLEAD_WIZARD");
            YesButton.Content = BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("COMMON_YES");
            NoButton.Content = BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("COMMON_NO");
        }

        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
