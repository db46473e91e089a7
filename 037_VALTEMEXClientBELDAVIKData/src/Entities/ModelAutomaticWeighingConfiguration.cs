/*
 * Per-model setup of an automatic weighing installation. It holds the weighing type and class, the
 * lane layout, belt limits and the units for mass, length and speed. Speed units are split into a
 * length unit and a time unit. ChildConfigurationsJson keeps nested configurations as a single
 * JSON string, so their structure is opaque to this class.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ModelAutomaticWeighingConfiguration : DataEntityBase<IModelAutomaticWeighingConfiguration>, IModelAutomaticWeighingConfiguration
    {
        public virtual IModel Model
        {
            get;
            set;
        }

        public virtual IAutomaticWeighingType AutomaticWeighingType
        {
            get;
            set;
        }

        /// <summary>
        /// NumberOfLanes and WeighingConveyorsPerLanes are separate ints; nothing here derives a
        /// total from them.
        /// </summary>
        public virtual int NumberOfLanes
        {
            get;
            set;
        }

        /// <summary>
        /// A nullable int here, whereas FD_File.ServerId is a non-nullable long.
        /// </summary>
        public virtual Nullable<int> ServerId
        {
            get;
            set;
        }

        public virtual int WeighingConveyorsPerLanes
        {
            get;
            set;
        }

        public virtual IAutomaticWeighingClass Class { get; set; }

        public virtual IUnitOfMeasure Mass{ get; set; }

        /// <summary>
        /// The speed unit is split into two lookups, this length part and the SpeedTime part below.
        /// </summary>
        public virtual ISpeedLengthUnitOfMeasure SpeedLength { get; set; }

        public virtual ISpeedTimeUnitOfMeasure SpeedTime { get; set; }

        public virtual ILengthUnitOfMeasure Length { get; set; }

        #region Hide Not implemented properties or parts of the Complex Property (not possible to hide it with Fluent NHibernate)
        public virtual bool DataHasChanged { get; set; }
        #endregion

        public virtual string ChildConfigurationsJson { get; set; }

        public virtual string Name { get; set; }

        /// <summary>
        /// LaneWidth and MaxBeltSpeed are decimals, unlike the double MaxConveyorSpeed in
        /// ModelDimensioningConfiguration.
        /// </summary>
        public virtual decimal LaneWidth { get; set; }

        public virtual decimal MaxBeltSpeed { get; set; }

        public virtual bool IsBidirectional { get; set; }
    }
}
