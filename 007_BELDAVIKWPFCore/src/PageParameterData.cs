using DynamicData.Operators;
using GalaSoft.MvvmLight;

namespace BELDAVIK.WPF.Core
{
    /// <summary>
    /// The page a pageable list shows: the view model watches CurrentPage and PageSize to build its
    /// page requests, and Update takes back what the last page response reports.
    /// </summary>
    public class PageParameterData : ObservableObject
    {
        private int _currentPage;
        private int _pageSize;

        public PageParameterData(int currentPage, int pageSize)
        {
            _currentPage = currentPage;
            _pageSize = pageSize;
        }

        public int CurrentPage
        {
            get { return _currentPage; }
            set { Set(ref _currentPage, value); }
        }

        public int PageSize
        {
            get { return _pageSize; }
            set { Set(ref _pageSize, value); }
        }

        public void Update(IPageResponse response)
        {
            CurrentPage = response.Page;
            PageSize = response.PageSize;
        }
    }
}
