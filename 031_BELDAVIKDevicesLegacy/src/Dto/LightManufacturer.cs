/*
 * Lightweight manufacturer value with id, name and status, built empty, from an IManufacturer
 * entity or from a DataRow. Equality and hash code depend on Id alone, so two instances with the
 * same id match even if their names differ.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;
using System.Data;

namespace BELDAVIK.Devices.Legacy.Dto
{
    public class LightManufacturer
    {
        public LightManufacturer()
        {
        }

        public LightManufacturer(IManufacturer manufacturer)
        {
            Id = manufacturer.EntityId.Id;
            Name = manufacturer.Name;
            Status = manufacturer.Status;
        }

        /// <summary>
        /// The row must have ManufacturerID, ManufacturerName and StatusID columns. The id is
        /// unboxed as int and widened into the long Id.
        /// </summary>
        public LightManufacturer(DataRow dr)
        {
            Id = (int)GetNullDataObject(dr["ManufacturerID"]);
            Name = (string)GetNullDataObject(dr["ManufacturerName"]);
            Status = (Status)GetNullDataObject(dr["StatusID"]);
        }

        public long Id { get; set; }
        public string Name { get; set; }
        public Status Status { get; set; }

        private static object GetNullDataObject(object data)
        {
            return data != DBNull.Value ? data : "";
        }

        public override bool Equals(object obj)
        {
            var manufacturer = obj as LightManufacturer;
            // Only the id is compared; Name and Status are ignored, so lookups and selection in
            // collections match by id.
            return manufacturer != null && Id == manufacturer.Id;
        }

        protected bool Equals(LightManufacturer other)
        {
            return Id == other.Id;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return Id.GetHashCode();
            }
        }
    }
}
