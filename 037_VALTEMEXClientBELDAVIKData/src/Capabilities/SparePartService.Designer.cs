using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class SparePartService : ISparePartService
    {
        public SparePartService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #region Public methods
               
        #region SparePart

        public ISparePart GetSparePart(Identifier<ISparePart> id, string twoLetterLanguageCode)
        {
            using (IDataAccess dac = _dac.Open())
            {
                SparePart sparePart = dac.Query<SparePart>().Fetch(x => x.Localizations)
                .FirstOrDefault(x => x.Id == id.Id);

                if (sparePart != null)
                    sparePart.Description = Utility.GetLocalizedDescription(sparePart.Localizations, twoLetterLanguageCode);

                return sparePart;
            }
        }

        public IEnumerable<ISparePart> GetAllSpareParts(string twoLetterLanguageCode)
        {
            using (IDataAccess dac = _dac.Open())
            {
                var results = dac.Query<SparePart>().Fetch(x => x.Localizations).ToList();

                foreach (var sparePart in results)                
                    sparePart.Description = Utility.GetLocalizedDescription(sparePart.Localizations, twoLetterLanguageCode);
                
                return results;
            }
        }

        public long AddUpdateSparePartLocalizationDownload(Tuple<string, string, string> download)
        {
            using (IDataAccess dac = _dac.Open())
            {
                var parameters = new List<IParameter>() { dac.GetParameter("TwoLetterLanguageCode", download.Item1),
             dac.GetParameter("Description", download.Item2), dac.GetParameter("SparePartNumber", download.Item3)};

                return dac.ExecuteScalar<long>("AddUpdateSparePartLocalizationDownload", parameters, true);
            }
        }

        public ISparePart GetSparePartByPartNumber(string partNumber, string twoLetterLanguageCode)
        {
            using (IDataAccess dac = _dac.Open())
            {
                var sparePart = dac.Query<SparePart>().Fetch(x => x.Localizations)
                            .SingleOrDefault(x => x.PartNumber == partNumber);

                if (sparePart != null)
                    sparePart.Description = Utility.GetLocalizedDescription(sparePart.Localizations, twoLetterLanguageCode);

                return sparePart;
            }
        }

        public IEnumerable<ISparePart> GetSparePartsLikePartNumber(string partNumber, string twoLetterLanguageCode)
        {
            using (IDataAccess dac = _dac.Open())
            {
                var results = dac.Query<SparePartLocalization>().Fetch(x => x.SparePart).Where(l => l.Language.TwoLetterLanguageCode == twoLetterLanguageCode)
                    .Where(l => l.SparePart.PartNumber.Contains(partNumber)).Select(x => new SparePart()
                    {
                        Id = x.SparePart.Id,
                        PartNumber = x.SparePart.PartNumber,
                        Description = x.Description
                    }).ToList();                   

                if (!results.Any())
                {//If no result from selected language, try searching in english. 
                    results = dac.Query<SparePartLocalization>().Fetch(x => x.SparePart).Where(l => l.Language.TwoLetterLanguageCode == "en")
                   .Where(l => l.SparePart.PartNumber.Contains(partNumber)).Select(x => new SparePart()
                   {
                       Id = x.SparePart.Id,
                       PartNumber = x.SparePart.PartNumber,
                       Description = x.Description
                   }).ToList();                   
                }

                return results;

            }
        }

        public IEnumerable<ISparePart> GetSparePartsLikeDescription(string description, string twoLetterLanguageCode)
        {
            using (IDataAccess dac = _dac.Open())
            {
                var results = dac.Query<SparePartLocalization>().Fetch(x => x.SparePart).Where(l => l.Language.TwoLetterLanguageCode == twoLetterLanguageCode)                    
                    .Where(l => l.Description.Contains(description)).Select(x => new SparePart()
                    {
                        Id = x.SparePart.Id,
                        PartNumber = x.SparePart.PartNumber,
                        Description = x.Description
                    }).ToList();

                if (!results.Any())
                {//If no result from selected language, try searching in english. 
                    results = dac.Query<SparePartLocalization>().Fetch(x => x.SparePart).Where(l => l.Language.TwoLetterLanguageCode == "en")
                   .Where(l => l.Description.Contains(description)).Select(x => new SparePart()
                   {
                       Id = x.SparePart.Id,
                       PartNumber = x.SparePart.PartNumber,
                       Description = x.Description
                   }).ToList();
                }

                return results;

            }
        }

        public void DeleteSparePart(string partNumber)
        {
            using (IDataAccess dac = _dac.Open())
            {
                var sparePart = dac.Query<SparePart>().Where(m => m.PartNumber == partNumber).SingleOrDefault();

                if (sparePart != null)
                    dac.Delete(sparePart);
            }
        }

        public void DeleteSparePartLocalization(string code, string twoLetterLanguageCode)
        {
            using (IDataAccess dac = _dac.Open())
            {
                var localization = dac.Query<SparePartLocalization>().
                    Where(m => m.SparePart.PartNumber == code && m.Language.TwoLetterLanguageCode == twoLetterLanguageCode).SingleOrDefault();

                if (localization != null)
                    dac.Delete(localization);
            }
        }

        public IEnumerable<ISparePart> GetSparePartsFiltered(string description, string twoLetterLanguageCode)
        {
            try
            {
                using (IDataAccess dac = _dac.Open())
                {
                    var results = dac.Query<SparePartLocalization>().Fetch(x => x.SparePart).Where(l => l.Language.TwoLetterLanguageCode == twoLetterLanguageCode)
                        .Where(l => l.Description.Contains(description) || l.SparePart.PartNumber.Contains(description)).Select(x => new SparePart()
                        {
                            Id = x.SparePart.Id,
                            PartNumber = x.SparePart.PartNumber,
                            Description = x.Description,
                            RecommendedCarry = x.SparePart.RecommendedCarry == null ? false : x.SparePart.RecommendedCarry.Value == true ? true : false,
                            UnitOfMeasure = x.SparePart.UnitOfMeasure,
                            Quantity = x.SparePart.Quantity,
                        }).ToList();

                    if (!results.Any())
                    {//If no result from selected language, try searching in english.
                        results = dac.Query<SparePartLocalization>().Fetch(x => x.SparePart).Where(l => l.Language.TwoLetterLanguageCode == "en")
                            .Where(l => l.Description.Contains(description) || l.SparePart.PartNumber.Contains(description)).Select(x => new SparePart()
                            {
                                Id = x.SparePart.Id,
                                PartNumber = x.SparePart.PartNumber,
                                Description = x.Description,
                                RecommendedCarry = x.SparePart.RecommendedCarry == null ? false : x.SparePart.RecommendedCarry.Value == true ? true : false,
                                Quantity = x.SparePart.Quantity,
                                UnitOfMeasure = x.SparePart.UnitOfMeasure,
                            }).ToList();
                    }


                    return results;

                }
            }
            catch
            { return new List<ISparePart>(); }
        }           

        #endregion

        #endregion

        #region Fields

        private readonly IDataAccessComponent _dac;        

        #endregion        
    }
}
