/*
 * Code-behind for the IBase search MetroWindow; the constructor only loads the XAML-defined layout
 * through InitializeComponent and adds no other logic.
 */
using BELDAVIK.WPF;
using BELDAVIK.WPF.Core.Common;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using BELDAVIK.WPF.Controls;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels;
using BELDAVIK.WPF.Core;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch
{
    /// <summary>
    /// Interaction logic for IBaseSearchView.xaml
    /// </summary>
    public partial class IBaseSearchView : MetroWindow
    {
        public IBaseSearchView()
        {
            InitializeComponent();
        }
    }
}
