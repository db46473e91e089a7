/*
 * Pairs a model type with one translation, naming the language by both its two- and three-letter
 * codes.
 */
namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class ModelTypeLocalizationContract
    {
        public long ModelTypeId { get; set; }
        public string ModelTypeName { get; set; }
        public string Translation { get; set; }
        public string TwoLetterLanguageCode { get; set; }
        public string ThreeLetterLanguageCode { get; set; }
    }
}
