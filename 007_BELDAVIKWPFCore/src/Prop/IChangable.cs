/*
 * Contracts for values that announce changes, with typed before-change events and a SetValue that
 * chooses which events fire.
 */
using System;

namespace BELDAVIK.WPF.Core.Prop
{
    public interface IChangable
    {
        event EventHandler AfterChange;
    }

    public interface IChangable<T> : IChangable
    {
        event EventHandler<BeforeChangeEventArgs<T>> BeforeChange;
        void SetValue(T value, ValueChangeEvents eventsToRaise);
    }
}
