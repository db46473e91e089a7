/*
 * Describes a spare part by its number, description, unit and stock details, and holds lists of
 * its localized descriptions and its serial numbers.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SparePart : DataEntityBase<ISparePart>, ISparePart
    {
        #region Properties Implementation
        public virtual String PartNumber
        {
            get; set;
        }


        public virtual String Description
        {
            get; set;
        }


        /// <summary>
        /// No list is created in this class, so this is null until a list is assigned;
        /// SerialNumbers behaves the same way.
        /// </summary>
        public virtual IList<ISparePartLocalization> Localizations
        {
            get; set;
        }


        public virtual String UnitOfMeasure
        {
            get; set;
        }


        /// <summary>
        /// Nullable bool and int, so an unset value reads null and can be told apart from false or
        /// 0.
        /// </summary>
        public virtual System.Nullable<bool> RecommendedCarry
        {
            get; set;
        }


        public virtual System.Nullable<int> Quantity
        {
            get; set;
        }


        /// <summary>
        /// Not tied to SerialNumbers, so a part can have serials listed while this is false or
        /// null.
        /// </summary>
        public virtual System.Nullable<bool> IsSerialized
        {
            get;
            set;
        }


        /// <summary>
        /// A plain bool, unlike IsSerialized, so it reads false when unset rather than null.
        /// </summary>
        public virtual bool IsNLag
        {
            get;
            set;
        }


        public virtual IList<ISparePartSerialNumber> SerialNumbers
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public SparePart() { }
        #endregion
    }
}
