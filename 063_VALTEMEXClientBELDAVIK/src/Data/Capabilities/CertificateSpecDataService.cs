/*
 * Reads, saves and deletes certificate spec data records, with each call in its own data access
 * scope. Records are found by certificate string or by the incoming entity's id.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    using global::VALTEMEX.Data.Core;
    using global::VALTEMEX.Data.Core.Interfaces;
    internal class CertificateSpecDataService : ICertificateSpecDataService
    {
        private readonly IDataAccessComponent _dac;

        #region Constructors
        public CertificateSpecDataService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #endregion;

        #region ICertificateSpecDataService
        public ICertificateSpecData GetCertificateSpecData(string certificate)
        {
            using (var dataAccess = _dac.Open())
            {
                // Returns the first record for the certificate, or null when none exists.
                return dataAccess.Query<ICertificateSpecData>().Where(s => s.Certificate == certificate).FirstOrDefault();
            }
        }

        public ICertificateSpecData AddUpdateCertificateSpecData(ICertificateSpecData certSpec)
        {
                using (var dataAccess = _dac.Open())
            {
                // The incoming object's EntityId decides whether this is an insert or an update.
                var certSpecModel = dataAccess.Query<ICertificateSpecData>().Where(s => s.Id == certSpec.EntityId.Id).FirstOrDefault();
                // if null then its an insert. seed pk
                if (certSpecModel == null)
                {
                    // On insert the caller's object itself is saved and returned.
                    certSpecModel = certSpec;
                }
                else // its an update update non-ids
                {
                    // On update only Data is copied onto the loaded record; any other changed
                    // fields on the incoming object are not saved.
                    certSpecModel.Data = certSpec.Data;
                }

                dataAccess.Save(certSpecModel);
                return certSpecModel;
            }
}

        public void DeleteCertificateSpecData(ICertificateSpecData certSpec)
        {
            using (var dataAccess = _dac.Open())
            {
                // Deletes the given object as passed, without looking it up first.
                dataAccess.Delete(certSpec);
            }
        }

        #endregion
    }
}
