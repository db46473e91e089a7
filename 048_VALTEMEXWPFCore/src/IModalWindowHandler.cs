/*
 * Shows a message view model in a modal window, either as a plain message or as a yes/no question.
 */
using System;
using VALTEMEX.WPF.Core.ViewModels;

namespace VALTEMEX.WPF.Core
{
    /// <summary>
    /// Shows message windows modally.
    /// </summary>
    public interface IModalWindowHandler
    {
        void ShowDialog(MessageViewModel messageViewModel);

        Boolean ShowYesNoDialog(MessageViewModel messageViewModel);
    }
}
