/*
 * Converts automated weighing configuration between the service model and the V1 XML classes, in
 * both directions. MapFromXmlModel turns each XML conveyor and its ranges into contract objects,
 * and MapToXmlModel does the reverse. Both directions share one static instrument-type map, read
 * through Reverse and written through Forward. A range becomes a HighResolutionRange exactly when
 * its highResD attribute was present, and optional attributes travel through the xsd-style
 * Specified flags.
 */
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap;
using System;
using System.Collections.Generic;
using System.Linq;
using V1 = DSMApplication.Service.StorageModels.AutomatedWeighingDevice.V1;

namespace DSMApplication.Service.StorageModels.AutomatedWeighingDevice.V1
{
    public class V1Mapper : PRIRONOR.VersionedXml.IModelMapper<Service.StorageModels.AutomatedWeighingDevice.AutomatedWeighingConfig, Config>
    {
        /// <summary>
        /// Pairs each contract instrument type with its V1 code. Only these four pairs exist, so
        /// any other value has no entry in either direction.
        /// </summary>
        private static readonly Map<PRIRONOR.TD.Contracts.Devices.Enums.InstrumentType, V1.InstrumentType> InstrumentTypeMap = new Map<PRIRONOR.TD.Contracts.Devices.Enums.InstrumentType, V1.InstrumentType>(
            new Dictionary<PRIRONOR.TD.Contracts.Devices.Enums.InstrumentType, V1.InstrumentType>
            {
                { PRIRONOR.TD.Contracts.Devices.Enums.InstrumentType.MultiInterval, V1.InstrumentType.MI },
                { PRIRONOR.TD.Contracts.Devices.Enums.InstrumentType.MultipleRange, V1.InstrumentType.MR },
                { PRIRONOR.TD.Contracts.Devices.Enums.InstrumentType.SingleRange, V1.InstrumentType.SR },
                { PRIRONOR.TD.Contracts.Devices.Enums.InstrumentType.WindowComparator, V1.InstrumentType.WC },
            });

        public Service.StorageModels.AutomatedWeighingDevice.AutomatedWeighingConfig MapFromXmlModel(Config xmlModel)
        {
            // Only the Conveyor elements are read; the Config attributes BeltSpeed, LaneWidth and
            // IsBidirectional are not carried into the model.
            return new Service.StorageModels.AutomatedWeighingDevice.AutomatedWeighingConfig()
            {
                Conveyors = xmlModel.Conveyor.Select(x => MapConveyor(x)).ToArray()
            };
        }

        private PRIRONOR.TD.Contracts.Devices.AutomaticWeighing.Conveyor MapConveyor(V1.Conveyor conveyor)
        {
            // A conveyor with no Range elements can leave its array null, so it is replaced by an
            // empty sequence and Ranges comes out empty rather than null.
            return new PRIRONOR.TD.Contracts.Devices.AutomaticWeighing.Conveyor()
            {
                InstrumentType = InstrumentTypeMap.Reverse[conveyor.instrumentType],
                Number = conveyor.number,
                SumScale = conveyor.sumScale,
                Length = conveyor.length,
                Ranges = (conveyor.Range ?? Enumerable.Empty<V1.Range>()).Select(x =>
                {
                    // The subtype is chosen by highResDSpecified. For example, capacity 30 and d
                    // 0.01 with no highResD give a plain Range, and E stays null unless e was
                    // present in the XML.
                    return !x.highResDSpecified
                        ? new PRIRONOR.TD.Contracts.Devices.Range()
                        {
                            Capacity = x.capacity,
                            D = x.d,
                            E = x.eSpecified ? x.e : null
                        }
                        : new PRIRONOR.TD.Contracts.Devices.HighResolutionRange()
                        {
                            Capacity = x.capacity,
                            D = x.d,
                            E = x.eSpecified ? x.e : null,
                            HighResolutionD = x.highResD
                        };
                }).ToArray()
            };
        }

        public Config MapToXmlModel(Service.StorageModels.AutomatedWeighingDevice.AutomatedWeighingConfig mainModel)
        {
            if (mainModel == null)
            {
                throw new ArgumentNullException(nameof(mainModel));
            }

            if (mainModel.Conveyors == null)
            {
                throw new ArgumentNullException(nameof(mainModel.Conveyors));
            }
            // Only Conveyor is filled, so the Config attributes are written with their default
            // values.
            var resp = new Config();
            // The method group binds, by parameter type, to the MapConveyor overload that takes a
            // contract Conveyor.
            resp.Conveyor = mainModel.Conveyors.Select(MapConveyor).ToArray();

            return resp;
        }

        private Conveyor MapConveyor(PRIRONOR.TD.Contracts.Devices.AutomaticWeighing.Conveyor modelConveyor)
        {
            var conveyor = new Conveyor();
            conveyor.number = modelConveyor.Number;
            // Forward lookup is the inverse of the Reverse lookup used when reading, so a round
            // trip keeps the instrument type.
            conveyor.instrumentType = InstrumentTypeMap.Forward[modelConveyor.InstrumentType];
            conveyor.sumScale = modelConveyor.SumScale;
            conveyor.length = modelConveyor.Length;
            // Each range goes through MapRange in the model's order.
            conveyor.Range = modelConveyor.Ranges.Select(MapRange).ToArray();

            return conveyor;
        }

        private Range MapRange(PRIRONOR.TD.Contracts.Devices.Range modelRange)
        {
            // The cast gives null for a plain Range, and that null drives both highResD fields
            // below.
            var highResRange = modelRange as PRIRONOR.TD.Contracts.Devices.HighResolutionRange;
            // A missing E becomes e = 0 with eSpecified false, and a plain range gets highResD 0
            // with highResDSpecified false. XmlSerializer omits any attribute whose Specified flag
            // is false, so reading the XML back restores E as null and the plain Range type.
            return new Range()
            {
                capacity = modelRange.Capacity,
                d = modelRange.D,
                e = modelRange.E.GetValueOrDefault(),
                eSpecified = modelRange.E.HasValue,
                highResD = highResRange?.HighResolutionD ?? 0,
                highResDSpecified = highResRange != null
            };
        }
    }
}
