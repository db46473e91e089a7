// Stand-in for MahApps.Metro.IconPacks: the FontAwesome icon kinds the suite names (an enum only; nothing draws them).
namespace MahApps.Metro.IconPacks
{
    public enum PackIconFontAwesomeKind
    {
        None = 0,
        AmbulanceSolid,
        ExclamationTriangleSolid
    }
}
