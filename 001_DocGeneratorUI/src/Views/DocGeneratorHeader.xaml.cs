/*
 * Code-behind for the header view; construction only loads its XAML-declared content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using DocGenerator.Core.ViewModels;

namespace DocGenerator.UI.Views
{
   /// <summary>
   /// Interaction logic for DocGeneratorHeader.xaml
   /// </summary>
   public partial class DocGeneratorHeader
   {
      public DocGeneratorHeader()
      {
         InitializeComponent();
      }
   }
}
