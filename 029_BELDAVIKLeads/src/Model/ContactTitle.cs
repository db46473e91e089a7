namespace BELDAVIK.Leads.Model
{
    /// <summary>
    /// The enumeration of contact titles.
    /// </summary>
    public enum ContactTitle
    {
        /// <summary>
        /// These members carry no Description, so the member name itself is the only text
        /// available.
        /// </summary>
        Mr,
        Mrs,
        Ms,
        Dr,
    }
}
