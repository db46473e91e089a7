/*
 * A hyperlink that opens its target URI through Process.Start and marks the navigation handled, so
 * the hosting frame does not navigate itself.
 */
using System;
using System.Diagnostics;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace DSMServiceDocuments.Controls
{
    public class ExternalHyperlink : Hyperlink
    {
        public ExternalHyperlink() : base()
        {
            RequestNavigate += OnRequestNavigate;
        }

        private void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
