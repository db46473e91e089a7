/*
 * Code-behind for the document generator footer; its constructor only calls InitializeComponent to
 * build the content declared in the matching XAML.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using DocGenerator.Core.ViewModels;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.Common;
using System.Windows.Controls;
using DocGenerator.Core.Extensions;
using DocGenerator.Core.Exceptions;

namespace DocGenerator.UI.Views
{
   /// <summary>
   /// Interaction logic for DocGeneratorFooter.xaml
   /// </summary>
   public partial class DocGeneratorFooter
   {
      public DocGeneratorFooter()
      {
         InitializeComponent();
      }
   }
}
