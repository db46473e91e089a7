/*
 * Forwards instrument-type queries, download upserts and deletions to an IInstrumentTypeService
 * proxy, each wrapped in OpenSession and a finally-guarded CloseSession, and translates returned
 * entities to business entities. Lookups take a three-letter language code that is passed
 * unchanged to the service. GetInstrumentTypeByRangeType builds on GetAllInstrumentTypes: it loads
 * the full list, which opens and closes its own session, and then picks one entry by matching a
 * range's count and name against fixed type codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class InstrumentTypeProcess : IInstrumentTypeProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public InstrumentTypeProcess(
            IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<IInstrumentType> GetAllInstrumentTypes(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Translation runs inside ToList, so it completes before the session closes.
                return _proxyFactory.CreateProxy<IInstrumentTypeService>().Call(
                    x => x.GetAllInstrumentTypes(threeLetterLanguageCode))
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IInstrumentType GetInstrumentType(Identifier<IInstrumentType> id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IInstrumentTypeService>().Call(
                        x => x.GetInstrumentType(id.ToType<Data.Contracts.Entities.IInstrumentType>(), threeLetterLanguageCode))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateInstrumentTypeDownload(string code)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IInstrumentTypeService>().Call(
                        x => x.AddUpdateInstrumentTypeDownload(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateInstrumentTypeLocalizationDownload(Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The three-string tuple is handed to the service as is; this class does not read
                // or check its items.
                return _proxyFactory.CreateProxy<IInstrumentTypeService>().Call(
                        x => x.AddUpdateInstrumentTypeLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IInstrumentType GetInstrumentTypeByCode(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Looks the type up by code rather than by identifier, and translates the result
                // the same way as GetInstrumentType.
                return _proxyFactory.CreateProxy<IInstrumentTypeService>().Call(
                        x => x.GetInstrumentTypeByCode(code, threeLetterLanguageCode))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteInstrumentType(string code)
        {
            try
            {
                _sessionProcess.OpenSession();

                // This service call returns nothing, and any exception it throws propagates after
                // CloseSession has run.
                _proxyFactory.CreateProxy<IInstrumentTypeService>().Call(x => x.DeleteInstrumentType(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteInstrumentTypeLocalization(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                _proxyFactory.CreateProxy<IInstrumentTypeService>().Call(x => x.DeleteInstrumentTypeLocalization(code, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Returns the chosen instrument type paired with the range count; counts outside 1 to 4
        /// fall through the switch and yield (null, 0).
        /// </summary>
        public Tuple<IInstrumentType, int> GetInstrumentTypeByRangeType(IRangeType range)
        {
            IInstrumentType instrumentTypeByRange = null;
            int numOfRanges = 0;
            // The whole list is fetched with the fixed language code "ENU" and then only searched
            // in memory; this call manages its own session, so none is opened here.
            var instrumentTypes = GetAllInstrumentTypes("ENU");
            // Codes are compared ignoring case, so a stored code of "mr" also matches;
            // FirstOrDefault gives null if no type carries the code.
            switch(range.NumberOfRanges)
            {
                case 1:
                    instrumentTypeByRange = instrumentTypes.FirstOrDefault(x =>
                            x.Code.Equals("SR", StringComparison.InvariantCultureIgnoreCase));
                    numOfRanges = range.NumberOfRanges;
                    break;
                // For two ranges the name decides. For example, a range with NumberOfRanges 2 and
                // Name "Delta Range (2)" fails the first test, matches the second and yields the
                // MI type with count 2. Name tests use exact, case-sensitive string equality, so
                // any other name leaves the type null while the count is still set to 2.
                case 2:
                    if (range.Name == "Dual Range (2)"
                        || range.Name == "Multi-Range - 2 ranges (2)")
                    {
                        instrumentTypeByRange = instrumentTypes.FirstOrDefault(x =>
                            x.Code.Equals("MR", StringComparison.InvariantCultureIgnoreCase));
                    }
                    if (range.Name == "Delta Range (2)" ||
                        range.Name == "Multi-Interval - 2 ranges (2)")
                    {
                        instrumentTypeByRange = instrumentTypes.FirstOrDefault(x =>
                            x.Code.Equals("MI", StringComparison.InvariantCultureIgnoreCase));
                    }
                    
                    numOfRanges = range.NumberOfRanges;

                    break;
                // Three ranges use the same name-based choice between MR and MI; a name that
                // matches neither gives a null type with count 3.
                case 3:
                    if (range.Name == "Multi-Range - 3 ranges (3)")
                    {
                        instrumentTypeByRange = instrumentTypes.FirstOrDefault(x =>
                            x.Code.Equals("MR", StringComparison.InvariantCultureIgnoreCase));
                    }
                    if (range.Name == "Multi-Interval - 3 ranges (3)")
                    {
                        instrumentTypeByRange = instrumentTypes.FirstOrDefault(x =>
                            x.Code.Equals("MI", StringComparison.InvariantCultureIgnoreCase));
                    }

                    numOfRanges = range.NumberOfRanges;

                    break;
                // Four ranges map to MR without looking at the name.
                case 4:
                    instrumentTypeByRange = instrumentTypes.FirstOrDefault(x =>
                            x.Code.Equals("MR", StringComparison.InvariantCultureIgnoreCase));
                    numOfRanges = range.NumberOfRanges;
                    break;
                
            }

            return new Tuple<IInstrumentType, int>(instrumentTypeByRange, numOfRanges);
        }
    }
}
