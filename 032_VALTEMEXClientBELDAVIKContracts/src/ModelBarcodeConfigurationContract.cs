namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    /// <summary>
    /// Barcode setup of a model. It mixes public fields with auto-properties and has no explicit
    /// constructor.
    /// </summary>
    public class ModelBarcodeConfigurationContract
    {
        public long ModelServerId;
        public string Name;
        public long ServerId;
        public string BarcodeInstrumentType { get; set; }
        public bool CustomConfiguration { get; set; }
    }
}
