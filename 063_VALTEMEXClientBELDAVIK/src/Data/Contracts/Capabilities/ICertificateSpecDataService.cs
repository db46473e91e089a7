/*
 * Declares certificate spec storage: a lookup by certificate string, an add-or-update that hands
 * back an entity, and a delete that takes the entity itself.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface ICertificateSpecDataService
    {
        ICertificateSpecData GetCertificateSpecData(string certificate);
        ICertificateSpecData AddUpdateCertificateSpecData(ICertificateSpecData specification);
        void DeleteCertificateSpecData(ICertificateSpecData certSpec);
    }
}
