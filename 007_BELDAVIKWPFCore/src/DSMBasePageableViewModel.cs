/*
 * Sets out the paging contract for view models: the non-generic base holds the page sizes to
 * offer, the total record count and a navigation method, and lets subclasses fire PagedDataChanged
 * through RaisePagedDataChanged. The generic layer adds the current page as an observable
 * collection of items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BELDAVIK.WPF.Core.Controls;

namespace BELDAVIK.WPF.Core
{
    public abstract class DsmBasePageableViewModel : DSMBaseViewModel
    {
        public delegate void VoidDelegate();

        private List<PageSizeItem> _pagingSizes;

        public List<PageSizeItem> PagingSizes
        {
            get { return _pagingSizes; }
            set
            {
                _pagingSizes = value;
                RaisePropertyChanged(() => PagingSizes);
            }
        }
        public abstract int TotalRecords { get; }

        public abstract void NavigateTo(int startingIndex, int numberOfRecords);
        public event VoidDelegate PagedDataChanged;
        public void RaisePagedDataChanged()
        {
            // The null check avoids a NullReferenceException when no handler has subscribed to the
            // event.
            if (PagedDataChanged != null) PagedDataChanged();
        }
    }

    public abstract class DsmBasePageableViewModel<T> : DsmBasePageableViewModel
    {
        public abstract ObservableCollection<T> CurrentPage { get; }
        public override void NavigateTo(int startingIndex, int numberOfRecords)
        {
        }
    }
}
