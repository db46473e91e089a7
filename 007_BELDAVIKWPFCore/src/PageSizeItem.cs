namespace BELDAVIK.WPF.Core
{
    /// <summary>
    /// One choice of page size for a pageable list; int.MaxValue stands for "everything on one page".
    /// </summary>
    public class PageSizeItem
    {
        public PageSizeItem(int size)
        {
            Size = size;
        }

        public int Size { get; }

        public bool IsAll => Size == int.MaxValue;

        public override string ToString()
        {
            return IsAll ? "*" : Size.ToString();
        }
    }
}
