/*
 * Attached property that keeps a RichTextBox and a string of RTF text in sync, two-way by default.
 * When the property changes, the callback parses the string as RTF into a fresh FlowDocument and
 * puts it in the box. It also hooks that document's range, so every edit saves the content back to
 * RTF and writes it into the property. A per-thread flag marks that write-back. The callback then
 * returns early instead of rebuilding the document, and the caret and edits survive.
 */
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BELDAVIK.WPF.Core.Common
{
    public class RichTextBoxHelper : DependencyObject
    {
        /// <summary>
        /// ThreadStatic gives each thread its own flag. It is set only while the write-back handler
        /// assigns the property on the UI thread.
        /// </summary>
        [System.ThreadStatic]
        private static bool isWritingBack;

        public static string GetDocumentXaml(DependencyObject obj)
        {
            return (string)obj.GetValue(DocumentXamlProperty);
        }

        public static void SetDocumentXaml(DependencyObject obj, string value)
        {
            obj.SetValue(DocumentXamlProperty, value);
        }

        /// <summary>
        /// Despite the property's name, the string is both loaded and saved with DataFormats.Rtf,
        /// as UTF-8 bytes.
        /// </summary>
        public static readonly DependencyProperty DocumentXamlProperty =
            DependencyProperty.RegisterAttached(
                "DocumentXaml",
                typeof(string),
                typeof(RichTextBoxHelper),
                new FrameworkPropertyMetadata
                {
                    BindsTwoWayByDefault = true,
                    PropertyChangedCallback = (obj, e) =>
                    {
                        // The direct cast means the property only works when attached to a
                        // RichTextBox. Any other element throws InvalidCastException.
                        var richTextBox = (RichTextBox)obj;
                        // This skips the reload triggered by our own write-back. Without it, each
                        // keystroke would replace the document and loop back through the Changed
                        // handler.
                        if (isWritingBack)
                            return;

                        // Load the RTF text into a new document
                        var xaml = GetDocumentXaml(richTextBox);
                        var doc = new FlowDocument();
                        var range = new TextRange(doc.ContentStart, doc.ContentEnd);
                        range.Load(new MemoryStream(Encoding.UTF8.GetBytes(xaml)), DataFormats.Rtf);

                        // Set the document
                        richTextBox.Document = doc;

                        // When the document changes update the source
                        range.Changed += (obj2, e2) =>
                        {
                            // Handlers on earlier documents stay attached. This check makes only
                            // the document currently shown in the box write back.
                            if (richTextBox.Document == doc)
                            {
                                MemoryStream buffer = new MemoryStream();
                                range.Save(buffer, DataFormats.Rtf);
                                // The flag is raised only around the assignment, and finally
                                // clears it even if a binding or callback throws.
                                isWritingBack = true;
                                try
                                {
                                    SetDocumentXaml(richTextBox, Encoding.UTF8.GetString(buffer.ToArray()));
                                }
                                finally
                                {
                                    isWritingBack = false;
                                }
                            }
                        };
                    }
                }
            );
    }
}
