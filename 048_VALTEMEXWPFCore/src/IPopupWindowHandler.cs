using System;
using System.Windows;
using VALTEMEX.WPF.Core.ViewModels;

namespace VALTEMEX.WPF.Core
{
    /// <summary>
    /// Shows a view model in a modeless popup window and closes it again.
    /// </summary>
    public interface IPopupWindowHandler
    {
        Guid Show(BaseViewModel viewModel);

        bool IsOpen { get; }

        void Close();

        WindowStyle WindowStyle { get; set; }

        WindowState WindowState { get; set; }

        void Activate();
    }
}
