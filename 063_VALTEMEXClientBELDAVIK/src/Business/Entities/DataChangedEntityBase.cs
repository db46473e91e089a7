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
        /// Checks whether field and value are equal. If not, sets DataHasChanged to true.
        /// Then sets field to value.
        /// </summary>
        protected void DataChangeCheck<TT>(ref TT field, TT value)
        {
            // Unequal values set the flag and equal values leave it alone, so a flag raised by an
            // earlier edit is never cleared here.
            if (!ValuesEqual(field, value))
                DataHasChanged = true;
            // Assigned even when equal, so the field always holds the latest value passed in.
            field = value;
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
