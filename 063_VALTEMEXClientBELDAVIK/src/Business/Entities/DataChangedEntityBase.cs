using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Base for entities that track edits through DataChangeCheck; DataHasChanged stays true once
    /// set until something resets it.
    /// </summary>
    public abstract class DataChangedEntityBase<T> : EntityBase<T> where T : IEntity<T>
    {
        public bool DataHasChanged { get; set; }

        /// <summary>
        /// Checks whether obj1 and obj2 are equal. If not, sets DataHasChanged to true.
        /// Then sets obj1 to obj2.
        /// </summary>
        protected void DataChangeCheck<TT>(ref TT obj1, TT obj2)
        {
            // Unequal values set the flag and equal values leave it alone, so a flag raised by an
            // earlier edit is never cleared here.
            if (!ValuesEqual(obj1, obj2))
                DataHasChanged = true;
            // Assigned even when equal, so the field always holds the latest value passed in.
            obj1 = obj2;
        }

        /// <summary>
        /// Internal so that only this assembly can clear or force the flag, for example after
        /// loading or sending a record.
        /// </summary>
        internal void ResetDataHasChanged(bool dataHasChanged)
        {
            DataHasChanged = dataHasChanged;
        }
    }
}
