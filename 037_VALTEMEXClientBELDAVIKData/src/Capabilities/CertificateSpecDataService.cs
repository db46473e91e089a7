/*
 * Reads, saves and deletes certificate spec data records, and each call opens and disposes its own
 * data-access scope. AddUpdate looks up an existing record by the incoming object's id, then
 * either saves the incoming object as a new record or copies only its Data onto the existing one
 * before saving.
 */
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class CertificateSpecDataService : ICertificateSpecDataService
    {
        private readonly IDataAccessComponent _dac;

        public CertificateSpecDataService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public ICertificateSpecData GetCertificateSpecData(string certificate)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                // Returns null when no record has the certificate; if several do, the first one
                // yielded is returned.
                return dataAccess.Query<ICertificateSpecData>().Where(s => s.Certificate == certificate).FirstOrDefault();
            }
        }

        public ICertificateSpecData AddUpdateCertificateSpecData(ICertificateSpecData certSpec)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                // When a record with this id exists, only Data is copied onto it, so any other
                // property changed on certSpec is not saved.
                ICertificateSpecData spec = dataAccess.Query<ICertificateSpecData>().Where(s => s.Id == certSpec.EntityId.Id).FirstOrDefault();
                if (spec == null)
                {
                    spec = certSpec;
                }
                else
                {
                    spec.Data = certSpec.Data;
                }
                dataAccess.Save<ICertificateSpecData>(spec);
                // When nothing matched, the returned instance is the caller's own object.
                return spec;
            }  
        }

        public void DeleteCertificateSpecData(ICertificateSpecData certSpec)
        {
            using (IDataAccess dataAccess = _dac.Open())
            {
                dataAccess.Delete<ICertificateSpecData>(certSpec);
            }
        }
    }
}
