using System.Windows;
using BELDAVIK.WPF.Core.Common;

namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard
{
    /// <summary>
    /// Tells the technician that the open assignment was deleted (the wizard has made it
    /// read-only); shown modally over the wizard.
    /// </summary>
    public partial class AssignmentDeletedWindow : Window
    {
        public AssignmentDeletedWindow()
        {
            InitializeComponent();
            Title = TranslationDictionary.GetText("MSGBOX_HEADER_ERROR");
            Message.Text = TranslationDictionary.GetText("EVNOVIK_ASSIGNMENT_DELETED");
        }
    }
}
