/*
 * Each text criterion starts as "", except the localized model-type name, which starts as null.
 * Most setters raise IsActive before their own name, so bound views re-read the active state on
 * every change. Setting ModelType or ModelTypeLocalizedName also raises ModelTypeName, which is
 * derived from both. SapiObjectId is left out of IsActive and its setter raises only its own name.
 * Reset, Equals, GetHashCode and ToString all walk the public properties by reflection, so adding
 * a public property changes their results.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using BELDAVIK.Devices.Features.Model;

namespace BELDAVIK.Devices.Dto
{
    /// <summary>
    /// Search criteria for the device list. IsActive reports whether any criterion is set, Reset
    /// clears them, and equality compares the text of each public property.
    /// </summary>
    public class DeviceFilter : INotifyPropertyChanged, IEquatable<DeviceFilter>
    {
        /// <summary>
        /// Text criteria start as "", so a new filter reports IsActive false without any null
        /// checks.
        /// </summary>
        private string sapiObjectId = "";
        private string serialNumber = "";
        private string assetNumber = "";
        private string alternateAssetID = "";
        private string customerLocationNumber = "";
        private string customerName = "";
        private string manufacturerName = "";
        private string modelName = "";
        /// <summary>
        /// The only text field that starts as null rather than "". Reset later sets it to "".
        /// </summary>
        private string modelTypeLocalizedName;
        private string departmentName = "";
        private string systemName = "";
        private string building = "";
        private string floor = "";
        private string room = "";
        private string referenceProductDescription = "";
        /// <summary>
        /// Compared by reference in its setter, and it takes part in equality through its own
        /// ToString.
        /// </summary>
        private ModelTypeModel modelType;
        private DateTime? lastMaintenanceDate;
        private bool hasChanges;

        public string SapiObjectId
        {
            get
            {
                return sapiObjectId;
            }
            set
            {
                if (string.Equals(sapiObjectId, value, StringComparison.Ordinal))
                    return;

                sapiObjectId = value;
                OnPropertyChanged(nameof(SapiObjectId));
            }
        }

        public string SerialNumber
        {
            get
            {
                return serialNumber;
            }
            set
            {
                if (string.Equals(serialNumber, value, StringComparison.Ordinal))
                    return;

                serialNumber = value;
                // IsActive is raised first, so listeners see the active state change together with
                // the field.
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(SerialNumber));
            }
        }

        public string AssetNumber
        {
            get
            {
                return assetNumber;
            }
            set
            {
                if (string.Equals(assetNumber, value, StringComparison.Ordinal))
                    return;

                assetNumber = value;
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(AssetNumber));
            }
        }

        public string AlternateAssetID
        {
            get
            {
                return alternateAssetID;
            }
            set
            {
                if (string.Equals(alternateAssetID, value, StringComparison.Ordinal))
                    return;

                alternateAssetID = value;
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(AlternateAssetID));
            }
        }

        public string CustomerLocationNumber
        {
            get
            {
                return customerLocationNumber;
            }
            set
            {
                if (string.Equals(customerLocationNumber, value, StringComparison.Ordinal))
                    return;

                customerLocationNumber = value;
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(CustomerLocationNumber));
            }
        }

        public string CustomerName
        {
            get
            {
                return customerName;
            }
            set
            {
                if (string.Equals(customerName, value, StringComparison.Ordinal))
                    return;

                customerName = value;
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(CustomerName));
            }
        }

        public string ManufacturerName
        {
            get
            {
                return manufacturerName;
            }
            set
            {
                if (string.Equals(manufacturerName, value, StringComparison.Ordinal))
                    return;

                manufacturerName = value;
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(ManufacturerName));
            }
        }

        public string ModelName
        {
            get
            {
                return modelName;
            }
            set
            {
                if (string.Equals(modelName, value, StringComparison.Ordinal))
                    return;

                modelName = value;
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(ModelName));
            }
        }

        /// <summary>
        /// When ModelType is set and has a name, that name wins. Otherwise the localized name is
        /// used: with ModelType null and ModelTypeLocalizedName "Scale", this returns "Scale".
        /// </summary>
        public string ModelTypeName => ModelType?.Name ?? ModelTypeLocalizedName;

        public string ModelTypeLocalizedName
        {
            get
            {
                return modelTypeLocalizedName;
            }
            set
            {
                if (string.Equals(modelTypeLocalizedName, value, StringComparison.Ordinal))
                    return;

                modelTypeLocalizedName = value;
                OnPropertyChanged(nameof(ModelTypeName));
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(ModelTypeLocalizedName));
            }
        }

        public ModelTypeModel ModelType
        {
            get
            {
                return modelType;
            }
            set
            {
                // A different instance with the same data still counts as a change and raises all
                // three events.
                if (ReferenceEquals(modelType, value))
                    return;

                modelType = value;
                OnPropertyChanged(nameof(ModelTypeName));
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(ModelType));
            }
        }

        public string DepartmentName
        {
            get
            {
                return departmentName;
            }
            set
            {
                if (string.Equals(departmentName, value, StringComparison.Ordinal))
                    return;

                departmentName = value;
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(DepartmentName));
            }
        }

        public string SystemName
        {
            get
            {
                return systemName;
            }
            set
            {
                if (string.Equals(systemName, value, StringComparison.Ordinal))
                    return;

                systemName = value;
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(SystemName));
            }
        }

        public string Building
        {
            get
            {
                return building;
            }
            set
            {
                if (string.Equals(building, value, StringComparison.Ordinal))
                    return;

                building = value;
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(Building));
            }
        }

        public string Floor
        {
            get
            {
                return floor;
            }
            set
            {
                if (string.Equals(floor, value, StringComparison.Ordinal))
                    return;

                floor = value;
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(Floor));
            }
        }

        public string Room
        {
            get
            {
                return room;
            }
            set
            {
                if (string.Equals(room, value, StringComparison.Ordinal))
                    return;

                room = value;
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(Room));
            }
        }

        public string ReferenceProductDescription
        {
            get
            {
                return referenceProductDescription;
            }
            set
            {
                if (string.Equals(referenceProductDescription, value, StringComparison.Ordinal))
                    return;

                referenceProductDescription = value;
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(ReferenceProductDescription));
            }
        }

        public DateTime? LastMaintenanceDate
        {
            get
            {
                return lastMaintenanceDate;
            }
            set
            {
                if (Nullable.Equals(lastMaintenanceDate, value))
                    return;

                lastMaintenanceDate = value;
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(LastMaintenanceDate));
            }
        }

        public bool HasChanges
        {
            get
            {
                return hasChanges;
            }
            set
            {
                if (object.Equals(hasChanges, value))
                    return;

                hasChanges = value;
                // HasChanges counts toward IsActive, so a filter with every criterion empty is
                // still active while this flag is true.
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(HasChanges));
            }
        }

        public bool IsActive
        {
            get
            {
                // Because ModelTypeName is included, assigning a ModelType whose Name is non-empty
                // makes the filter active even when ModelTypeLocalizedName is empty.
                return  !string.IsNullOrEmpty(SerialNumber) ||
                        !string.IsNullOrEmpty(AssetNumber) ||
                        !string.IsNullOrEmpty(AlternateAssetID) ||
                        !string.IsNullOrEmpty(CustomerLocationNumber) ||
                        !string.IsNullOrEmpty(CustomerName) ||
                        !string.IsNullOrEmpty(ManufacturerName) ||
                        !string.IsNullOrEmpty(ModelName) ||
                        !string.IsNullOrEmpty(ModelTypeName) ||
                        !string.IsNullOrEmpty(ModelTypeLocalizedName) ||
                        !string.IsNullOrEmpty(DepartmentName) ||
                        !string.IsNullOrEmpty(SystemName) ||
                        !string.IsNullOrEmpty(Building) ||
                        !string.IsNullOrEmpty(Floor) ||
                        !string.IsNullOrEmpty(Room) ||
                        !string.IsNullOrEmpty(ReferenceProductDescription) ||
                        LastMaintenanceDate != null ||
                        HasChanges;
            }
        }

        /// <summary>
        /// The criteria the device process takes no parameter for (SAP object id, reference
        /// product description, last maintenance date), applied to the devices it returns: a text
        /// matches by prefix ignoring case, as the process matches the others, and the date by day.
        /// </summary>
        public bool MatchesClientSideCriteria(VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDevice device)
        {
            // Examples: SapiObjectId "12" matches a device id "1234" but not "0123", and a device
            // whose field is null fails whenever that criterion is set. A date criterion matches a
            // device maintained at any time on that day, and never matches a device with no date.
            return (string.IsNullOrEmpty(SapiObjectId) || (device.SapiObjectId?.StartsWith(SapiObjectId, StringComparison.OrdinalIgnoreCase) ?? false))
                   && (string.IsNullOrEmpty(ReferenceProductDescription) || (device.ReferenceProductDescription?.StartsWith(ReferenceProductDescription, StringComparison.OrdinalIgnoreCase) ?? false))
                   && (LastMaintenanceDate == null || device.LastMaintenanceDate?.Date == LastMaintenanceDate.Value.Date);
        }

        public void Reset()
        {
            // The read-only IsActive and ModelTypeName have no setter, so the loop skips them.
            // ModelType is of a type that no branch matches, which is why it needs its own
            // assignment after the loop.
            var properties = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (var prop in properties.ToArray())
            {
                // Values go through the setters, so change notifications fire for each cleared
                // property. ModelType is cleared after the loop.
                if (prop.PropertyType == typeof(string) && prop.GetSetMethod() != null)
                    prop.SetValue(this, string.Empty);
                else if (prop.PropertyType == typeof(bool) && prop.GetSetMethod() != null)
                    prop.SetValue(this, false);
                else if (prop.PropertyType == typeof(DateTime?) && prop.GetSetMethod() != null)
                    prop.SetValue(this, null);
            }
            ModelType = null;
        }

        public bool Equals(DeviceFilter other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Equality compares the text of each public property in turn and ignores case: a filter
            // with SerialNumber "ab" equals one with "AB", but SerialNumber "AB" is not SerialNumber
            // "A" with AssetNumber "B".
            return PropertyTexts().SequenceEqual(other.PropertyTexts(), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The exact type must match, so a subclass instance never equals a base DeviceFilter
        /// holding the same values.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj.GetType() == GetType() && Equals((DeviceFilter)obj);
        }

        /// <summary>
        /// The seed is 17 and each text adds hash * 23, wrapping on overflow. The hash changes with
        /// any property, so a filter must not be edited while it serves as a dictionary or set key.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashed with the same case-insensitive comparer as Equals, because equal filters must
            // give equal hashes.
            return PropertyTexts().Aggregate(17, (hash, text) => unchecked(hash * 23 + StringComparer.OrdinalIgnoreCase.GetHashCode(text)));
        }

        /// <summary>
        /// The list also holds the derived IsActive and ModelTypeName, so they take part in
        /// equality. Dates and ModelType contribute whatever their ToString returns, and null and
        /// "" give the same text: a new filter's null localized name equals a reset filter's "".
        /// </summary>
        private string[] PropertyTexts()
        {
            // The text of every public property, as ToString joins them; a null value gives "".
            return GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Select(prop => prop.GetValue(this)?.ToString() ?? "").ToArray();
        }

        public static bool operator ==(DeviceFilter left, DeviceFilter right)
        {
            // The static object.Equals returns true when both sides are null and false when only
            // one is. Otherwise it calls the override above.
            return Equals(left, right);
        }

        public static bool operator !=(DeviceFilter left, DeviceFilter right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            string retval = "";
            // Texts are joined with no separator, in reflection order, so SerialNumber "A" with
            // AssetNumber "B" gives the same output as SerialNumber "AB".
            foreach (var prop in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).ToArray())
            {
                if (prop.PropertyType == typeof(string) && prop.GetSetMethod() != null)
                    retval += prop.GetValue(this)?.ToString();
                else
                    retval += prop.GetValue(this)?.ToString();
            }
            return retval;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
