// Stand-in for MaterialDesignThemes.Wpf.PackIconKind: the icon names the suite uses (an enum only; nothing draws them).
namespace MaterialDesignThemes.Wpf
{
    public enum PackIconKind
    {
        None = 0,
        DeleteOutline,
        Driver,
        FileDocumentBox,
        FileTree,
        Timetable
    }
}
