/*
 * Maps one type, by id and name, to a translation under two- and three-letter language codes.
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
