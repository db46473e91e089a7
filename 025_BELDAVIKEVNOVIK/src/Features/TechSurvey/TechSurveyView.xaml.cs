/*
 * Code-behind for a MahApps Metro window whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;
using BELDAVIK.EVNOVIK.Core.MVVM;
using MahApps.Metro.Controls;

namespace BELDAVIK.EVNOVIK.Features.TechSurvey
{
	public partial class TechSurveyView : MetroWindow
	{
		public TechSurveyView()
		{
			InitializeComponent();
		}
	}
}
