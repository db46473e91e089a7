namespace BELDAVIK.EVNOVIK
{
    /// <summary>Values shared by the assignment features.</summary>
    public static class Constants
    {
        /// <summary>Separates the serial numbers of the devices listed in an assignment's CSAIObjects.</summary>
        public const string IObjectSeparator = ";";
    }
}
