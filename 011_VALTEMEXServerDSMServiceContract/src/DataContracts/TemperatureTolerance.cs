/*
 * Holds the tolerance and readability figures for moisture measurement. The SmartCal values come
 * in sets of three for the points named 70, 100, 130 and 160 (a value plus a Plus and a Minus
 * tolerance), alongside single temperature and time values. Decimal readability and range fields
 * and int tolerances sit beside them.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class TemperatureTolerance
    {
        /// <summary>
        /// Every SmartCal member is a nullable double, so a value never set is sent as null rather
        /// than 0.
        /// </summary>
        [DataMember]
        public Nullable<Double> MoisturecSmartCalReadabilityValue { get; set; }
        [DataMember]
        public Nullable<Double> MoisturecSmartCalTest100TolValueMinus { get; set; }
        [DataMember]
        public Nullable<Double> MoisturecSmartCalTest100TolValuePlus { get; set; }
        [DataMember]
        public Nullable<Double> MoisturecSmartCalTest100Value { get; set; }
        [DataMember]
        public Nullable<Double> MoisturecSmartCalTest130TolValueMinus { get; set; }
        [DataMember]
        public Nullable<Double> MoisturecSmartCalTest130TolValuePlus { get; set; }
        [DataMember]
        public Nullable<Double> MoisturecSmartCalTest130Value { get; set; }
        [DataMember]
        public Nullable<Double> MoisturecSmartCalTest160TolValueMinus { get; set; }
        [DataMember]
        public Nullable<Double> MoisturecSmartCalTest160TolValuePlus { get; set; }
        [DataMember]
        public Nullable<Double> MoisturecSmartCalTest160Value { get; set; }
        /// <summary>
        /// With no Order given, DataContractSerializer writes members in ordinal name order.
        /// Test100, Test130 and Test160 therefore come before Test70 on the wire.
        /// </summary>
        [DataMember]
        public Nullable<Double> MoisturecSmartCalTest70TolValueMinus { get; set; }
        [DataMember]
        public Nullable<Double> MoisturecSmartCalTest70TolValuePlus { get; set; }
        [DataMember]
        public Nullable<Double> MoisturecSmartCalTest70Value { get; set; }
        [DataMember]
        public Nullable<Double> MoisturecSmartCalTestTempValue { get; set; }
        [DataMember]
        public Nullable<Double> MoisturecSmartCalTestTimeValue { get; set; }
        /// <summary>
        /// The readability and range fields are non-nullable decimals, so an unset one arrives as
        /// 0, indistinguishable from a real zero.
        /// </summary>
        [DataMember]
        public decimal MoistureReadability { get; set; }
        [DataMember]
        public decimal MoistureReadabilityTemperature { get; set; }
        [DataMember]
        public decimal ReadabilityRangeFrom { get; set; }
        [DataMember]
        public decimal ReadabilityRangeTo { get; set; }
        /// <summary>
        /// ToleranceAbove and ToleranceBelow are whole ints, as in Temperature.
        /// </summary>
        [DataMember]
        public int ToleranceAbove { get; set; }
        [DataMember]
        public int ToleranceBelow { get; set; }
        [DataMember]
        public String UnitOfMeasure { get; set; }
    }
}
