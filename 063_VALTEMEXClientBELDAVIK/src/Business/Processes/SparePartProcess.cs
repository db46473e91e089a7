/*
 * Reads and writes spare-part data for a language code in two ways. Most methods open a session
 * through _sessionProcess, call ISparePartService through a proxy created by _proxyFactory, and
 * translate the results into business entities. The other methods go straight to the database
 * through dac, using either a stored procedure or NHibernate SQL queries. GetAvailableParts and
 * GetFilteredSpareParts also open a session around their dac connection.
 * AddUpdateSparePartDownload and AddSparePartsInformationInLocation never touch _sessionProcess.
 * GetFilteredSpareParts falls back to GetAvailableParts when there is no search phrase.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Service.Proxy;
using System.Collections.Generic;
using System.Linq;
using System;
using NHibernate;
using NHibernate.Transform;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class SparePartProcess : ISparePartProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        /// <summary>
        /// Connection source for the methods that run SQL or a stored procedure directly instead of
        /// calling the service proxy.
        /// </summary>
        private readonly IDataAccessComponent dac;

        public SparePartProcess(IProxyFactory proxyFactory, IDataAccessComponent dac, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
            this.dac = dac;
        }

        public IList<ISparePart> GetAllSpareParts(string twoLetterLanguageCode)
        {
            // OpenSession sits inside the try, so CloseSession in finally runs even when opening
            // the session or the service call throws; every proxy-based method below repeats this
            // shape.
            try
            {
                _sessionProcess.OpenSession();

                // ToList forces every ToBusinessEntity translation before the finally block closes
                // the session; a lazy Select would otherwise run after CloseSession.
                return
                    _proxyFactory.CreateProxy<ISparePartService>().Call(x => x.GetAllSpareParts(twoLetterLanguageCode)).
                                                                   Select(x => x.ToBusinessEntity()).
                                                                   ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public ISparePart GetSparePart(Identifier<ISparePart> id,string twoLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The business identifier is converted to the data-contract identifier type before
                // the call, and the single result is translated back.
                return _proxyFactory.CreateProxy<ISparePartService>().Call(x => x.GetSparePart(id.ToType<Data.Contracts.Entities.ISparePart>(),twoLetterLanguageCode)).
                    ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateSparePartDownload(string code, string uom, bool recommendedCarry, bool isSerialized, bool isNLag)
        {
            // No session is opened here; the work relies only on the dac connection, which the
            // using block disposes.
            using (var conn = dac.Open())
            {
                // These parameter names must match what the AddUpdateSparePartDownload procedure
                // expects; the code argument is sent as PartNumber.
                var parameters = new List<VALTEMEX.Data.Core.Interfaces.IParameter>
                {
                    conn.GetParameter("PartNumber", code),
                    conn.GetParameter("UoM", uom),
                    conn.GetParameter("RecommendedCarry", recommendedCarry),
                    conn.GetParameter("IsSerialized", isSerialized),
                    conn.GetParameter("IsNLag", isNLag)
                };
                return conn.ExecuteScalar<long>("AddUpdateSparePartDownload", parameters, true);
            }
        }

        public long AddUpdateSparePartLocalizationDownload(Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The tuple is passed to the service unchanged, and the service's long result is
                // returned as is.
                return _proxyFactory.CreateProxy<ISparePartService>().Call(x => x.AddUpdateSparePartLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public ISparePart GetSparePartByPartNumber(string partnumber,string twoLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Exact part-number lookup done by the service; the single result is translated to
                // a business entity.
                return _proxyFactory.CreateProxy<ISparePartService>().Call(x => x.GetSparePartByPartNumber(partnumber, twoLetterLanguageCode)).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<ISparePart> GetSparePartsLikePartNumber(string partNumber, string twoLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                    _proxyFactory.CreateProxy<ISparePartService>().Call(
                        x => x.GetSparePartsLikePartNumber(partNumber, twoLetterLanguageCode)).Select(
                            x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<ISparePart> GetSparePartsLikeDescription(string description,string twoLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                    _proxyFactory.CreateProxy<ISparePartService>().Call(
                        x => x.GetSparePartsLikeDescription(description, twoLetterLanguageCode)).Select(
                            x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<ISparePart> GetSparePartsFiltered(string description, string twoLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                    _proxyFactory.CreateProxy<ISparePartService>().Call(
                        x => x.GetSparePartsFiltered(description, twoLetterLanguageCode)).Select(
                            x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<SparePartContract> GetAvailableParts(string twoLetterLanguageCode,int max)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The dac connection is opened inside the session and disposed before finally
                // calls CloseSession.
                using (var conn=dac.Open())
                {
                    // ISNULL turns null RecommendedCarry, Quantity and IsSerialized into 0, while
                    // IsNLag is returned as stored. The aliases must match SparePartContract
                    // property names for AliasToBean to fill them. Only parts with a localization
                    // row in the requested language appear. Rows are sorted by highest Quantity
                    // first, with ties broken by PartNumber, and SetMaxResults then trims the
                    // list, so max 20 returns the 20 best-stocked parts.
                    return conn.Session.CreateSQLQuery(@"select spl.Description, 
                            sp.SparePartID, sp.PartNumber, Sp.UoM, ISNULL(sp.RecommendedCarry,0) 'RecommendedCarry', ISNULL(Quantity,0) 'Quantity',  ISNULL(IsSerialized,0) 'IsSerialized', IsNLag
                            from EVNOVIK_SparePart sp inner join EVNOVIK_SparePartLocalization spl
                            on sp.SparePartID=spl.SparePartID inner join Language l on
                            spl.LanguageID = l.LanguageID where l.TwoLetterLanguageCode = :twoLetterLanguageCode order by sp.Quantity DESC, sp.PartNumber")
                        .SetMaxResults(max)
                        .SetParameter("twoLetterLanguageCode", twoLetterLanguageCode)
                        .SetResultTransformer(Transformers.AliasToBean<SparePartContract>()).List<SparePartContract>();
                }
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        

        public void AddSparePartsInformationInLocation(string partNumber, int? quantity, string uom, bool recCarry)
        {
            using (var conn = dac.Open())
            {
                // Updates every row with this PartNumber, and a null quantity writes NULL. The
                // count from ExecuteUpdate is ignored, so an unknown part number changes nothing
                // and raises no error. No session is opened for this update.
                conn.Session.CreateSQLQuery(@"Update EVNOVIK_SparePart set Quantity=:Quantity, UoM=:UoM, RecommendedCarry=:RecCarry                            
                            where PartNumber=:PartNumber")
                .SetParameter("PartNumber", partNumber)
                .SetParameter("Quantity", quantity)
                .SetParameter("UoM", uom)
                .SetParameter("RecCarry", recCarry)
                .ExecuteUpdate();
            }
        }

        public IList<SparePartContract> GetFilteredSpareParts(string twoLetterLanguageCode, string phraseToFind,int max)
        {
            // A null, empty or whitespace-only phrase returns the same rows as GetAvailableParts,
            // with its ordering and row limit.
            if (string.IsNullOrWhiteSpace(phraseToFind))
                return GetAvailableParts(twoLetterLanguageCode,max);

            try
            {
                _sessionProcess.OpenSession();

                using (var conn = dac.Open())
                {
                    // Loads every part for the language with no row limit and no ORDER BY; both
                    // the search and max are applied in memory below.
                    var spareParts = conn.Session.CreateSQLQuery(@"select spl.Description, 
                            sp.SparePartID, sp.PartNumber, Sp.UoM, ISNULL(sp.RecommendedCarry,0) 'RecommendedCarry', ISNULL(Quantity,0) 'Quantity',  ISNULL(IsSerialized,0) 'IsSerialized', IsNLag
                            from EVNOVIK_SparePart sp inner join EVNOVIK_SparePartLocalization spl
                            on sp.SparePartID=spl.SparePartID inner join Language l on
                            spl.LanguageID = l.LanguageID where l.TwoLetterLanguageCode = :twoLetterLanguageCode")
                    .SetParameter("twoLetterLanguageCode", twoLetterLanguageCode)
                    .SetResultTransformer(Transformers.AliasToBean<SparePartContract>())
                    .List<SparePartContract>();

                    // Splits on spaces and drops empty entries, so "pump  seal" becomes ["pump",
                    // "seal"].
                    var phrasesArr = phraseToFind.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    // A part is kept if its part number passes ContainsAny with the words as
                    // typed, or its lowercased description passes ContainsAny with the lowercased
                    // words. So "SEAL" is tested as "seal" against "oil seal" but unchanged
                    // against part numbers. Take(max) runs after filtering, in whatever order the
                    // unsorted query returned.
                    return
                        spareParts.Where(
                            x =>
                            x.PartNumber.ContainsAny(phrasesArr) ||
                            x.Description.ToLower().ContainsAny(phrasesArr.Select(g=>g.ToLower()).ToArray())).Take(max).ToList();
                }
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteSparePart(string partNumber)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Deletion is done entirely by the service, keyed by part number.
                _proxyFactory.CreateProxy<ISparePartService>().Call(x => x.DeleteSparePart(partNumber));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteSparePartLocalization(string partNumber, string twoLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Only the localization for this part and language is removed by the service.
                _proxyFactory.CreateProxy<ISparePartService>().Call(x => x.DeleteSparePartLocalization(partNumber, twoLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
