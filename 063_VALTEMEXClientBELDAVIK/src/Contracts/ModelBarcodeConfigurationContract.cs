/*
 * Holds a model's barcode configuration, with ServerId and ModelServerId as non-nullable public
 * fields.
 */
namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class ModelBarcodeConfigurationContract
    {
        public long ModelServerId;
        public string Name;
        public string BarcodeInstrumentType { get; set; }
        public long ServerId;
        public bool CustomConfiguration { get; set;}
    }
}
