namespace BELDAVIK.Core.MVVM
{
    /// <summary>
    /// What every screen model shows to its view: a title and its busy, disabled and read-only state.
    /// </summary>
    public interface IViewModel
    {
        string Title { get; }

        bool IsBusy { get; set; }

        bool IsDisabled { get; set; }

        bool IsReadOnly { get; set; }
    }
}
