/*
 * Fetches model type translations for one language and maps each into this serializable shape.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Contracts;

namespace DSMApplication.Service.V1.Models
{
    [System.Runtime.Serialization.DataContract]
    public class ModelTypeTranslation
    {
        [System.Runtime.Serialization.DataMember]
        public string ModelTypeName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Translation { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string ThreeLetterLanguageCode { get; set; }

        public static List<ModelTypeTranslation> GetModelTypeTranslations(string twoLetterLanguageCode)
        {
            // The caller gives a two-letter language code, while each result carries a
            // three-letter code copied from the service item; Translation and ModelTypeName are
            // copied unchanged.
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelTypeLocalizationProcess>().Call(x => x.GetAllByTwoLetterLanguageCode(twoLetterLanguageCode)).Select(x => new ModelTypeTranslation() { Translation = x.Translation, ModelTypeName = x.ModelTypeName, ThreeLetterLanguageCode = x.ThreeLetterLanguageCode }).ToList();
        }
    }
}
