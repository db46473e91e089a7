/*
 * Lightweight model value with id, name and status, created empty, from an IModel entity or from a
 * DataRow. Equality and hashing rely on Id alone, so instances with equal ids are interchangeable
 * in collections.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;
using System.Data;

namespace BELDAVIK.Devices.Legacy.Dto
{
    public class LightModel
    {
        public LightModel()
        {
        }

        public LightModel(IModel manufacturer)
        {
            Id = manufacturer.EntityId.Id;
            Name = manufacturer.Name;
            Status = manufacturer.Status;
        }

        /// <summary>
        /// The row must contain ModelID, ModelName and StatusID. ModelID is unboxed as int before
        /// being stored in the long Id.
        /// </summary>
        public LightModel(DataRow dr)
        {
            Id = (int)GetNullDataObject(dr["ModelID"]);
            Name = (string)GetNullDataObject(dr["ModelName"]);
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
            var model = obj as LightModel;
            // Only Id decides equality; a different Name or Status does not make two models
            // unequal.
            return model != null && Id == model.Id;
        }

        protected bool Equals(LightModel other)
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
