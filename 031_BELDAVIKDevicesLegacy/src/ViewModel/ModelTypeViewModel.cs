/*
 * Wraps an IModelType for display, together with its translated name. Equality and hashing come
 * only from the wrapped model type, so two wrappers of equal model types count as one item in
 * comparisons and lookups.
 */
using System;
using BELDAVIK.WPF.Core.Common;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace BELDAVIK.Devices.Legacy.ViewModel
{
    public class ModelTypeViewModel : IEquatable<ModelTypeViewModel>
    {
        public bool Equals(ModelTypeViewModel other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Uses the static object.Equals, so two null model types are equal, and a non-null one
            // is compared through its own Equals.
            return Equals(_modelType, other._modelType);
        }

        public override int GetHashCode()
        {
            // Matches Equals: a null model type hashes to 0, and otherwise the model type's own
            // hash is used.
            return _modelType == null ? 0 : _modelType.GetHashCode();
        }

        private IModelType _modelType;

        public ModelTypeViewModel(IModelType type)
        {
            ModelType = type;
        }

        public IModelType ModelType
        {
            get { return _modelType; }
            private set
            {
                _modelType = value;
                // Recomputes the translation each time the model type is set, keyed by its Name.
                // Translation stays publicly settable, so callers can overwrite it afterwards.
                Translation = _modelType == null ? null : ModelTypeTranslationCollection.Current.GetTranslation(_modelType.Name);
            }
        }

        public string Translation { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // An exact runtime type match is required, so an instance of a derived type never
            // equals a base instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ModelTypeViewModel) obj);
        }
    }
}
