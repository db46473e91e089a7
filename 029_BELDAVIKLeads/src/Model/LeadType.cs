namespace BELDAVIK.Leads.Model
{
    /// <summary>
    /// The enumeration for the type of Lead.
    /// </summary>
    public enum LeadType
    {
        /// <summary>
        /// Members have implicit values zero to seven, so reordering or inserting shifts them.
        /// </summary>
        NEWPRODUCT,
        REPLACEMENT,
        UPGRADE,
        SERVICE,
        RENTAL,
        COMPETITORPRODS,
        CONSUMABLES,
        TESTSAMPLE
    }
}
