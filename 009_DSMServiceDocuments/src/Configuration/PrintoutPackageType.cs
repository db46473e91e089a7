namespace DSMServiceDocuments.Configuration
{
    /// <summary>
    /// The kinds of printout definition packages, each kept in its own folder.
    /// </summary>
    public enum PrintoutPackageType
    {
        Common,
        DocGen,
        EasyGen,
        Stimulsoft
    }
}
