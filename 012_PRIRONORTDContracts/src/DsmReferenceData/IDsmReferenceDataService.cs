/*
 * WCF contract that returns the countries for the language given in the request.
 */
using System.ServiceModel; 
using PRIRONOR.TD.Contracts.DsmReferenceData.Countries; 
 
namespace PRIRONOR.TD.Contracts.DsmReferenceData 
{ 
    [ServiceContract] 
    public interface IDsmReferenceDataService 
    { 
        [OperationContract] 
        CountriesResponse GetCountriesForLanguage(CountriesRequest countries); 
    } 
}
