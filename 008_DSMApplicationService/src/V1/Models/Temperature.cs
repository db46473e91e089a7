/*
 * Data contract for one temperature entry of a model weighing configuration, filled from the
 * business layer's ITemperature entities. Get loads every temperature of a configuration through a
 * service proxy and maps each one into this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using DSMUtilities;

namespace DSMApplication.Service.V1.Models
{
    [DataContract]
    public class Temperature
    {
        [DataMember]
        public int TimeInterval { get; set; }
        [DataMember]
        public int TargetTemp { get; set; }
        [DataMember]
        public int Order { get; set; }
        [DataMember]
        public long ToleranceAbove { get; set; }
        [DataMember]
        public long ToleranceBelow { get; set; }
        [DataMember]
        public string UnitOfMeasure { get; set; }

        public Temperature()
        {

        }

        /// <summary>
        /// Mapping constructor used by Get; it copies one business entity into the contract shape.
        /// </summary>
        internal Temperature(ITemperature temperature)
        {
            // Explicit casts narrow the entity's interval, target temperature and order to int.
            TimeInterval = (int)temperature.TimeInterval;
            TargetTemp = (int)temperature.TargetTemp;
            Order = (int)temperature.Order;
            ToleranceAbove = temperature.ToleranceAbove;
            ToleranceBelow = temperature.ToleranceBelow;
            // A missing unit of measure maps to a null name rather than being dereferenced.
            UnitOfMeasure = temperature.UnitOfMeasure == null ? null : temperature.UnitOfMeasure.Name;
        }

        internal static List<Temperature> Get(int configurationId)
        {
            // Makes one proxy call per Get; Select keeps the order in which the service returned
            // the entries.
            return Proxy.Current.Factory.CreateProxy<ITemperatureProcess>().Call(x => x.GetTemperatureByConfiguration(new Identifier<IModelWeighingConfiguration>(configurationId))).Select(x => new Temperature(x)).ToList();
        }

        [Obsolete("Model Configurations cannot be updated from the client")]
        internal void AddUpdate(int configurationId)
        {
        }

    }
}
