/*
 * Flags choosing which change events fire; they combine, and All equals 3.
 */
using System;


namespace BELDAVIK.WPF.Core.Prop
{
    [Flags]
    public enum ValueChangeEvents
    {
        None = 0,
        BeforeChange = 1 << 0,
        AfterChange = 1 << 1,
        All = BeforeChange | AfterChange,
    }

}
