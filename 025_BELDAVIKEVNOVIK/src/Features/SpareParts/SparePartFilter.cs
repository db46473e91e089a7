namespace BELDAVIK.EVNOVIK.Features.SpareParts
{
    /// <summary>
    /// The spare-part lookup's search filter: the description text that SparePartService sends
    /// to GetFilteredSpareParts. Reset (from SortParameter) clears it.
    /// </summary>
    public class SparePartFilter : SortParameter
    {
        private string partDescription;

        public string PartDescription
        {
            get { return partDescription; }
            set
            {
                if (string.Equals(partDescription, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                partDescription = value;
                OnPropertyChanged();
            }
        }
    }
}
