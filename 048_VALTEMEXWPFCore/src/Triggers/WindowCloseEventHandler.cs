/*
 * Delegate type for handlers taking a sender and plain EventArgs, returning nothing.
 */
using System;

namespace VALTEMEX.WPF.Core.Triggers
{
    public delegate void WindowCloseEventHandler(object sender, EventArgs e);
}
