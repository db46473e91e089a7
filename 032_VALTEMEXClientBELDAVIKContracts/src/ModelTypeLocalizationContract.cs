/*
 * Maps one model type, by id and name, to a translation keyed by two- and three-letter language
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
