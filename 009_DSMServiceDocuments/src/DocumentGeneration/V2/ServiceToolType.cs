namespace DSMServiceDocuments.DocumentGeneration.V2
{
    /// <summary>
    /// The service tools a document can come from, as ServiceToolExtensions.GetToolType reads them.
    /// </summary>
    public enum ServiceToolType
    {
        MiraCal,
        InSite,
        Dsm,
        Lars2,
        Lars3,
        WinDataBack,
        MiraCalPlus,
        RealSuite,
        DRecs,
        DocGenerator,
        LabelDesigner,
        V5ServiceAccess,
        V5HeadCalibration
    }
}
