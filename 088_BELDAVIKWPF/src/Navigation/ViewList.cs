using System;
using BELDAVIK.WPF.Controls;

namespace BELDAVIK.WPF.Navigation
{
    /// <summary>
    /// Names a view (a Window type) that the window manager creates and shows for a view model. Each part
    /// lists its own views as ViewList properties.
    /// </summary>
    public class ViewList
    {
        public Type ViewName { get; set; }

        /// <summary>
        /// A window that shows any view model through the data template its resources hold for it.
        /// </summary>
        public static ViewList TemplatedView => new ViewList { ViewName = typeof(TemplatedWindow) };
    }
}
