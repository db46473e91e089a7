/*
 * Data contract for the temperature tolerance of a model weighing configuration. It holds integer
 * tolerances above and below, a unit of measure name and a temperature readability. It also holds
 * optional MoisturecSmartCal values: a readability, a test temperature, a test time, and four test
 * points named 70, 100, 130 and 160, each with a value and plus and minus tolerances. Get fetches
 * the tolerance for a configuration through a service proxy and returns null when there is none.
 * Otherwise the internal constructor copies the business entity field by field.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using DSMUtilities;

namespace DSMApplication.Service.V1.Models
{
    [DataContract]
    public class TemperatureTolerance
    {
        /// <summary>
        /// Both tolerances are narrowed to int from the entity by the mapping constructor.
        /// </summary>
        [DataMember]
        public int ToleranceAbove { get; set; }
        [DataMember]
        public int ToleranceBelow { get; set; }
        [DataMember]
        public string UnitOfMeasure { get; set; }
        /// <summary>
        /// This and the following MoisturecSmartCal values are nullable and are copied from the
        /// entity without any conversion.
        /// </summary>
        [DataMember]
        public double? MoisturecSmartCalReadabilityValue { get; set; }
        [DataMember]
        public double? MoisturecSmartCalTestTempValue { get; set; }
        [DataMember]
        public double? MoisturecSmartCalTestTimeValue { get; set; }
        [DataMember]
        public double? MoisturecSmartCalTest70Value { get; set; }
        [DataMember]
        public double? MoisturecSmartCalTest70TolValuePlus { get; set; }
        [DataMember]
        public double? MoisturecSmartCalTest70TolValueMinus { get; set; }
        [DataMember]
        public double? MoisturecSmartCalTest100Value { get; set; }
        [DataMember]
        public double? MoisturecSmartCalTest100TolValuePlus { get; set; }
        [DataMember]
        public double? MoisturecSmartCalTest100TolValueMinus { get; set; }
        [DataMember]
        public double? MoisturecSmartCalTest130Value { get; set; }
        [DataMember]
        public double? MoisturecSmartCalTest130TolValuePlus { get; set; }
        [DataMember]
        public double? MoisturecSmartCalTest130TolValueMinus { get; set; }
        [DataMember]
        public double? MoisturecSmartCalTest160Value { get; set; }
        [DataMember]
        public double? MoisturecSmartCalTest160TolValuePlus { get; set; }
        [DataMember]
        public double? MoisturecSmartCalTest160TolValueMinus { get; set; }
        /// <summary>
        /// Not nullable, unlike the MoisturecSmartCal readability; the mapping constructor fills it
        /// by casting the entity's ReadabilityTemperature to double.
        /// </summary>
        [DataMember]
        public double TemperatureReadability { get; set; }

        public TemperatureTolerance()
        {
            UnitOfMeasure = ""; //set to empty string so the UnitOfMeasure will not be null in mapping to ITemperatureTolerance
        }

        /// <summary>
        /// Mapping constructor used by Get; it copies every field from the business entity.
        /// </summary>
        internal TemperatureTolerance(ITemperatureTolerance temperatureTolerance)
        {
            ToleranceAbove = (int)temperatureTolerance.ToleranceAbove;
            ToleranceBelow = (int)temperatureTolerance.ToleranceBelow;
            // Requires the entity's UnitOfMeasure to be non-null, because Name is read from it
            // directly, unlike the null check done in Temperature.
            UnitOfMeasure = temperatureTolerance.UnitOfMeasure.Name;
            MoisturecSmartCalReadabilityValue = temperatureTolerance.MoisturecSmartCalReadabilityValue;
            MoisturecSmartCalTestTempValue = temperatureTolerance.MoisturecSmartCalTestTempValue;
            MoisturecSmartCalTestTimeValue = temperatureTolerance.MoisturecSmartCalTestTimeValue;
            MoisturecSmartCalTest70Value = temperatureTolerance.MoisturecSmartCalTest70Value;
            MoisturecSmartCalTest70TolValuePlus = temperatureTolerance.MoisturecSmartCalTest70TolValuePlus;
            MoisturecSmartCalTest70TolValueMinus = temperatureTolerance.MoisturecSmartCalTest70TolValueMinus;
            MoisturecSmartCalTest100Value = temperatureTolerance.MoisturecSmartCalTest100Value;
            MoisturecSmartCalTest100TolValuePlus = temperatureTolerance.MoisturecSmartCalTest100TolValuePlus;
            MoisturecSmartCalTest100TolValueMinus = temperatureTolerance.MoisturecSmartCalTest100TolValueMinus;
            MoisturecSmartCalTest130Value = temperatureTolerance.MoisturecSmartCalTest130Value;
            MoisturecSmartCalTest130TolValuePlus = temperatureTolerance.MoisturecSmartCalTest130TolValuePlus;
            MoisturecSmartCalTest130TolValueMinus = temperatureTolerance.MoisturecSmartCalTest130TolValueMinus;
            MoisturecSmartCalTest160Value = temperatureTolerance.MoisturecSmartCalTest160Value;
            MoisturecSmartCalTest160TolValuePlus = temperatureTolerance.MoisturecSmartCalTest160TolValuePlus;
            MoisturecSmartCalTest160TolValueMinus = temperatureTolerance.MoisturecSmartCalTest160TolValueMinus;
            // Explicit cast converts the entity's ReadabilityTemperature to double.
            TemperatureReadability = (double)temperatureTolerance.ReadabilityTemperature;
        }

        internal static TemperatureTolerance Get(int configurationId)
        {
            // Makes a single proxy call. A null answer means the configuration has no tolerance,
            // and Get returns null to its caller instead of building an object.
            var temperatureTolerance = Proxy.Current.Factory.CreateProxy<ITemperatureToleranceProcess>().Call(x => x.GetTemperatureToleranceByConfiguration(new Identifier<IModelWeighingConfiguration>(configurationId)));
            if (temperatureTolerance == null)
            {
                return null;
            }
            return new TemperatureTolerance(temperatureTolerance);

        }

        [Obsolete("Model Configurations cannot be updated from the client")]
        internal void AddUpdate(int configurationId)
        {
        }
    }
}
