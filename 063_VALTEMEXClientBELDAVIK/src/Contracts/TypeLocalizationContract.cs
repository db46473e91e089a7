/*
 * Pairs a type with one translation, naming the language by both its two- and three-letter codes.
 */
namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class TypeLocalizationContract
    {
        public long TypeId { get; set; }
        public string TypeName { get; set; }
        public string Translation { get; set; }
        public string TwoLetterLanguageCode { get; set; }
        public string ThreeLetterLanguageCode { get; set; }
    }
}
