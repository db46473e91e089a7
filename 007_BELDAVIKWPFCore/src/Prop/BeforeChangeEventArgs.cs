/*
 * Event data that carries a proposed new value and a flag that handlers can set to ask for the
 * change to be cancelled.
 */
using System;

namespace BELDAVIK.WPF.Core.Prop
{
    public class BeforeChangeEventArgs<T> : EventArgs
    {
        public T NewValue { get; }

        public bool CancelChange { get; set; }

        public BeforeChangeEventArgs(T newValue)
        {
            NewValue = newValue;
        }
    }
}
