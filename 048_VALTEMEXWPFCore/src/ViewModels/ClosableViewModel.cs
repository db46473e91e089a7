using System;

namespace VALTEMEX.WPF.Core.ViewModels
{
    public class ClosableViewModel : BaseViewModel
    {
        /// <summary>
        /// The delegate to close the popup Window.
        /// </summary>
        public Action CloseAction { get; set; }

        public ClosableViewModel()
        {
            // A no-op default lets the view model call CloseAction before a popup handler has
            // assigned a real one.
            CloseAction = () => { };
        }
    }
}
