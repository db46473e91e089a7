namespace VALTEMEX.Drawings
{
    /// <summary>
    /// Which of the two measurement uncertainty charts is drawn.
    /// </summary>
    public enum UncertaintyType
    {
        Absolute,
        Relative
    }
}
