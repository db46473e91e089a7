using System; using System.Collections.Generic; using System.Linq; using System.Windows.Media; using Castle.Core.Logging; using BELDAVIK.EVNOVIK.Core.MVVM; using BELDAVIK.WPF; using DSMUtilities; using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities; using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes; using VALTEMEX.Core; using DSMUtilities.Localization; using System.Linq.Expressions; using BELDAVIK.EVNOVIK.Core; using VALTEMEX.Client.BELDAVIK.Data; namespace BELDAVIK.EVNOVIK.Model {
/// <summary>
/// This class contains all the device details for underlying configuration types like Weighing Scales, Barcode Readers or Dimensioners.
/// </summary>
public class DeviceDetails : ChangingObject {
/// <summary>
/// The logger.
/// </summary>
private readonly ILogger _logger;

/// <summary>
/// Initializes a new instance of the <see cref="DeviceDetails"/> class.
/// </summary>
public DeviceDetails() { _logger = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>(); }

#region public fields

/// <summary>
/// The sapiobject_id.
/// </summary>
private string _sapiObjectId;

/// <summary>
/// Gets or sets the SAPI object id.
/// </summary>
/// <value>The SAPI object id.</value>
public string SAPIObjectId {
get { return _sapiObjectId; }
set {
// Ordinal comparison, so a value that differs only in case counts as a change. Setting the same
// value again returns early and leaves IsChanged and the bindings untouched. The other string
// setters use the same guard.
if (string.Equals(_sapiObjectId, value, StringComparison.Ordinal)) { return; }
_sapiObjectId = value; IsChanged = true;
// ModelName is resolved partly from SAPIObjectId, so bound views are told to read it again.
this.RaisePropertyChanged(() => ModelName);
this.RaisePropertyChanged(() => SAPIObjectId);
}
}

/// <summary>
/// The serial number.
/// </summary>
private string _serialNumber;

/// <summary>
/// Gets or sets the serial number.
/// </summary>
/// <value>The serial number.</value>
public string SerialNumber {
get { return _serialNumber; }
set {
if (string.Equals(_serialNumber, value, StringComparison.Ordinal)) { return; }
_serialNumber = value; IsChanged = true;
// DisplayedSerialNumber, ModelName and the weighing figures are all derived from SerialNumber.
// Their notifications are raised before the property's own notification.
this.RaisePropertyChanged(() => DisplayedSerialNumber);
this.RaisePropertyChanged(() => ModelName);
this.RaisePropertyChanged(() => WeighingConfiguration);
this.RaisePropertyChanged(() => WeighingInstrumentType);
this.RaisePropertyChanged(() => WeighingRange);
this.RaisePropertyChanged(() => WeighingClass);
this.RaisePropertyChanged(() => WeighingUnit);
this.RaisePropertyChanged(() => WeighingMaxCapacity);
this.RaisePropertyChanged(() => WeighingMinD);
this.RaisePropertyChanged(() => SerialNumber);
}
}

/// <summary>
/// The proposed serial number.
/// </summary>
private string _proposedSerialNumber;

/// <summary>
/// Gets or sets the proposed serial number.
/// </summary>
/// <value>The proposed serial number.</value>
public string ProposedSerialNumber {
get { return _proposedSerialNumber; }
set {
if (string.Equals(_proposedSerialNumber, value, StringComparison.Ordinal)) { return; }
_proposedSerialNumber = value; IsChanged = true;
// DisplayedSerialNumber depends on the proposed value, so it is notified with it.
this.RaisePropertyChanged(() => DisplayedSerialNumber);
this.RaisePropertyChanged(() => ProposedSerialNumber);
}
}

/// <summary>
/// Gets the displayed serial number.
/// </summary>
/// <value>The displayed serial number.</value>
public string DisplayedSerialNumber { get { return !string.IsNullOrEmpty(ProposedSerialNumber) ? ProposedSerialNumber : SerialNumber; } }

/// <summary>
/// The previous serial number.
/// </summary>
private string _previousSerialNumber;

/// <summary>
/// Gets or sets the previous serial number.
/// </summary>
/// <value>The previous serial number.</value>
public string PreviousSerialNumber {
get { return _previousSerialNumber; }
set {
if (string.Equals(_previousSerialNumber, value, StringComparison.Ordinal)) { return; }
_previousSerialNumber = value; IsChanged = true;
this.RaisePropertyChanged(() => PreviousSerialNumber);
}
}

/// <summary>
/// The customer location number.
/// </summary>
private string _customerLocationNumber;

/// <summary>
/// Gets or sets the customer location number.
/// </summary>
/// <value>The customer location number.</value>
public string CustomerLocationNumber {
get { return _customerLocationNumber; }
set {
if (string.Equals(_customerLocationNumber, value, StringComparison.Ordinal)) { return; }
_customerLocationNumber = value; IsChanged = true;
// ModelName and the weighing configuration are looked up by customer location number together with
// serial number. That is why they are notified here as well as in the SerialNumber setter.
this.RaisePropertyChanged(() => DisplayedCustomerLocationNumber);
this.RaisePropertyChanged(() => ModelName);
this.RaisePropertyChanged(() => WeighingConfiguration);
this.RaisePropertyChanged(() => WeighingInstrumentType);
this.RaisePropertyChanged(() => WeighingRange);
this.RaisePropertyChanged(() => WeighingClass);
this.RaisePropertyChanged(() => WeighingUnit);
this.RaisePropertyChanged(() => WeighingMaxCapacity);
this.RaisePropertyChanged(() => WeighingMinD);
this.RaisePropertyChanged(() => CustomerLocationNumber);
}
}

/// <summary>
/// The proposed customer location number.
/// </summary>
private string _proposedCustomerLocationNumber;

/// <summary>
/// Gets or sets the proposed customer location number.
/// </summary>
/// <value>The proposed customer location number.</value>
public string ProposedCustomerLocationNumber {
get { return _proposedCustomerLocationNumber; }
set {
if (string.Equals(_proposedCustomerLocationNumber, value, StringComparison.Ordinal)) { return; }
_proposedCustomerLocationNumber = value; IsChanged = true;
this.RaisePropertyChanged(() => DisplayedCustomerLocationNumber);
this.RaisePropertyChanged(() => ProposedCustomerLocationNumber);
}
}

/// <summary>
/// Gets the displayed customer location number.
/// </summary>
/// <value>The displayed customer location number.</value>
public string DisplayedCustomerLocationNumber { get { return !string.IsNullOrEmpty(ProposedCustomerLocationNumber) ? ProposedCustomerLocationNumber : CustomerLocationNumber; } }

/// <summary>
/// The department id.
/// </summary>
private string _departmentId;

/// <summary>
/// Gets or sets the department id.
/// </summary>
/// <value>The department id.</value>
public string DepartmentId {
get { return _departmentId; }
set {
if (string.Equals(_departmentId, value, StringComparison.Ordinal)) { return; }
_departmentId = value; IsChanged = true;
this.RaisePropertyChanged(() => DepartmentId);
}
}

/// <summary>
/// The department name.
/// </summary>
private string _departmentName;

/// <summary>
/// Gets or sets the name of the department.
/// </summary>
/// <value>The name of the department.</value>
public string DepartmentName {
get { return _departmentName; }
set {
if (string.Equals(_departmentName, value, StringComparison.Ordinal)) { return; }
_departmentName = value; IsChanged = true;
this.RaisePropertyChanged(() => DepartmentName);
}
}

/// <summary>
/// The note 1.
/// </summary>
private string _departmentNote1;

/// <summary>
/// Gets or sets the department note1.
/// </summary>
/// <value>The department note1.</value>
public string DepartmentNote1 {
get { return _departmentNote1; }
set {
if (string.Equals(_departmentNote1, value, StringComparison.Ordinal)) { return; }
_departmentNote1 = value; IsChanged = true;
// DepartmentNotes is composed from the three notes, so each note setter also notifies it.
this.RaisePropertyChanged(() => DepartmentNotes);
this.RaisePropertyChanged(() => DepartmentNote1);
}
}

/// <summary>
/// The note 2.
/// </summary>
private string _departmentNote2;

/// <summary>
/// Gets or sets the department note2.
/// </summary>
/// <value>The department note2.</value>
public string DepartmentNote2 {
get { return _departmentNote2; }
set {
if (string.Equals(_departmentNote2, value, StringComparison.Ordinal)) { return; }
_departmentNote2 = value; IsChanged = true;
this.RaisePropertyChanged(() => DepartmentNotes);
this.RaisePropertyChanged(() => DepartmentNote2);
}
}

/// <summary>
/// The note 3.
/// </summary>
private string _departmentNote3;

/// <summary>
/// Gets or sets the department note3.
/// </summary>
/// <value>The department note3.</value>
public string DepartmentNote3 {
get { return _departmentNote3; }
set {
if (string.Equals(_departmentNote3, value, StringComparison.Ordinal)) { return; }
_departmentNote3 = value; IsChanged = true;
this.RaisePropertyChanged(() => DepartmentNotes);
this.RaisePropertyChanged(() => DepartmentNote3);
}
}

/// <summary>
/// Gets the department notes.
/// </summary>
/// <value>The department notes.</value>
public string DepartmentNotes { get { return DepartmentNote1 + "\n" + DepartmentNote2 + "\n" + DepartmentNote3; } }

/// <summary>
/// The system id.
/// </summary>
private string _systemId;

/// <summary>
/// Gets or sets the system id.
/// </summary>
/// <value>The system id.</value>
public string SystemId {
get { return _systemId; }
set {
if (string.Equals(_systemId, value, StringComparison.Ordinal)) { return; }
_systemId = value; IsChanged = true;
this.RaisePropertyChanged(() => SystemId);
}
}

/// <summary>
/// The system name.
/// </summary>
private string _systemName;

/// <summary>
/// Gets or sets the name of the system.
/// </summary>
/// <value>The name of the system.</value>
public string SystemName {
get { return _systemName; }
set {
if (string.Equals(_systemName, value, StringComparison.Ordinal)) { return; }
_systemName = value; IsChanged = true;
this.RaisePropertyChanged(() => SystemName);
}
}

/// <summary>
/// The note 1.
/// </summary>
private string _systemNote1;

/// <summary>
/// Gets or sets the system note1.
/// </summary>
/// <value>The system note1.</value>
public string SystemNote1 {
get { return _systemNote1; }
set {
if (string.Equals(_systemNote1, value, StringComparison.Ordinal)) { return; }
_systemNote1 = value; IsChanged = true;
this.RaisePropertyChanged(() => SystemNotes);
this.RaisePropertyChanged(() => SystemNote1);
}
}

/// <summary>
/// The note 2.
/// </summary>
private string _systemNote2;

/// <summary>
/// Gets or sets the system note2.
/// </summary>
/// <value>The system note2.</value>
public string SystemNote2 {
get { return _systemNote2; }
set {
if (string.Equals(_systemNote2, value, StringComparison.Ordinal)) { return; }
_systemNote2 = value; IsChanged = true;
this.RaisePropertyChanged(() => SystemNotes);
this.RaisePropertyChanged(() => SystemNote2);
}
}

/// <summary>
/// The note 3.
/// </summary>
private string _systemNote3;

/// <summary>
/// Gets or sets the system note3.
/// </summary>
/// <value>The system note3.</value>
public string SystemNote3 {
get { return _systemNote3; }
set {
if (string.Equals(_systemNote3, value, StringComparison.Ordinal)) { return; }
_systemNote3 = value; IsChanged = true;
this.RaisePropertyChanged(() => SystemNotes);
this.RaisePropertyChanged(() => SystemNote3);
}
}

/// <summary>
/// The is local database device.
/// </summary>
private bool _isLocalDbDevice;

/// <summary>
///  Gets or sets a value indicating whether this instance is local database device.
/// </summary>
public bool IsLocalDbDevice {
get { return _isLocalDbDevice; }
set {
// Equals on the two booleans boxes them but compares values. Only a real change sets IsChanged.
if (Equals(_isLocalDbDevice, value)) { return; }
_isLocalDbDevice = value;
IsChanged = true;
this.RaisePropertyChanged(() => IsLocalDbDevice);
}
}

/// <summary>
/// Gets the system notes.
/// </summary>
/// <value>The system notes.</value>
public string SystemNotes { get { return SystemNote1 + "\n" + SystemNote2 + "\n" + SystemNote3; } }

/// <summary>
/// The model name.
/// </summary>
private string _modelName;

/// <summary>
/// Gets or sets the name of the model.
/// </summary>
/// <value>The name of the model.</value>
public string ModelName {
get {
if (_modelName == null) {
// _modelName acts as a cache. Once any lookup below sets it, later reads return it without calling
// the services again. If every lookup finds nothing, it stays null, so the next read runs the
// whole lookup again.
try {
var proxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
// The device is first looked up by customer location and serial number, including proposed
// changes. The lookup by SAP object id runs only when that first call returns null.
var device = proxy.Call(x => x.GetDeviceByCustomerAndSerialNumberIncludingProposedChanges(CustomerLocationNumber, SerialNumber)) ?? proxy.Call(x => x.GetDeviceBySAPObjectId(SAPIObjectId));
if (device != null) { _modelName = device.Model.Name; }
else if (!string.IsNullOrEmpty(ServiceHierarchyId) && !ServiceHierarchyId.Equals("0", StringComparison.InvariantCultureIgnoreCase)) {
// The hierarchy is first read by its SAP id, in the current UI language, so the names it carries
// match what the user sees.
IServiceHierarchy serviceHierarchy = Proxy.Current.Factory.CreateProxy<IServiceHierarchyProcess>().Call(x => x.GetServiceHierarchyBySapId(ServiceHierarchyId, TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code));
if (serviceHierarchy == null) {
// Fallback for when the SAP id lookup finds nothing. The same string is read as a numeric internal
// id. A non-numeric value such as "AB12" fails TryParse, and the second call is skipped.
long serviceHierarchyId;
if (long.TryParse(ServiceHierarchyId, out serviceHierarchyId)) { serviceHierarchy = Proxy.Current.Factory.CreateProxy<IServiceHierarchyProcess>().Call(x => x.GetServiceHierarchy(new Identifier<IServiceHierarchy>(serviceHierarchyId), TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code)); }
}
// A generic model can only be resolved through a model type. A hierarchy without one leaves
// _modelName null.
if (serviceHierarchy != null && serviceHierarchy.ModelType != null) {
// The generic model is looked up by the hierarchy's model type name together with
// ManufacturerName. ManufacturerName therefore has to be set before the first read, or the lookup
// runs with whatever value it holds at that time.
IModel model = Proxy.Current.Factory.CreateProxy<IModelProcess>().Call(x => x.GetGenericModelByModelTypeAndManufacturer(serviceHierarchy.ModelType.Name, ManufacturerName));
if (model != null) { _modelName = model.Name; }
}
}
}
catch (Exception e) { _logger.Error(e.ToString()); }
}
return _modelName;
}

// Assigning a value replaces the cached name directly. Assigning null makes the next read go back
// to the services.
set {
if (string.Equals(_modelName, value, StringComparison.Ordinal)) { return; }
_modelName = value; IsChanged = true;
this.RaisePropertyChanged(() => ModelName);
}
}

/// <summary>
/// Actuals Configuration type.
/// </summary>
private ModelTypeEnum _actualConfigurationType = ModelTypeEnum.Weighing;

/// <summary>
/// Gets or sets the actual type of configuration.
/// </summary>
/// <value>The type of the actual configuration.</value>
public ModelTypeEnum ActualConfigurationType {
get { return _actualConfigurationType; }

set {
if (Equals(_actualConfigurationType, value)) { return; }
_actualConfigurationType = value; IsChanged = true;
this.RaisePropertyChanged(() => ActualConfigurationType);
this.RaisePropertyChanged(() => ActualConfigurationType);
}
}

#region own type dependent stuff

/// <summary>
/// The configuration view model.
/// </summary>
private object _configurationViewModel;

/// <summary>
/// Gets or sets the configuration view model.
/// </summary>
/// <value>The configuration view model.</value>
public object ConfigurationViewModel {
get { return _configurationViewModel; }

set {
// Reference equality. Assigning a different object with the same content still counts as a change.
if (_configurationViewModel == value) { return; } _configurationViewModel = value; IsChanged = true;
// BarcodeReaderType and DimensionerType are both derived from the type of the configuration view
// model, so both are notified whenever it is replaced.
this.RaisePropertyChanged(() => BarcodeReaderType);
this.RaisePropertyChanged(() => DimensionerType);
this.RaisePropertyChanged(() => ConfigurationViewModel);
this.RaisePropertyChanged(() => ConfigurationViewModel);
}
}

#endregion

#region WeighingModels

/// <summary>
/// The weighing configuration.
/// </summary>
private IDeviceWeighingConfiguration _weighingConfiguration;

/// <summary>
/// Gets or sets the weighing configuration.
/// </summary>
/// <value>The weighing configuration.</value>
public IDeviceWeighingConfiguration WeighingConfiguration {
// Fetched lazily from the service by customer location number and serial number. A null result is
// not cached, so every read that finds no configuration calls the service again.
get { if (_weighingConfiguration == null) { _weighingConfiguration = Proxy.Current.Factory.CreateProxy<IDeviceWeighingConfigurationProcess>().Call(y => y.GetConfigurationByCustomerLocationNumberAndSerialNumber(CustomerLocationNumber, SerialNumber)); } return _weighingConfiguration; }

set {
// Reference comparison. After a new configuration object is assigned, every weighing figure
// derived from it is notified.
if (_weighingConfiguration == value) { return; }
_weighingConfiguration = value; IsChanged = true;
this.RaisePropertyChanged(() => WeighingInstrumentType);
this.RaisePropertyChanged(() => WeighingRange);
this.RaisePropertyChanged(() => WeighingClass);
this.RaisePropertyChanged(() => WeighingUnit);
this.RaisePropertyChanged(() => WeighingMaxCapacity);
this.RaisePropertyChanged(() => WeighingMinD);
this.RaisePropertyChanged(() => WeighingConfiguration);
}
}

#endregion

/// <summary>
/// Gets the type of the barcode reader.
/// </summary>
/// <value>The type of the barcode reader.</value>
public string BarcodeReaderType {
get {
// Gives a value only when the configuration view model is a barcode configuration. Any other type,
// or null, yields "".
var viewModel = _configurationViewModel as IDeviceBarcodeConfiguration;
// The instrument type code is matched to the reference data's TypeName case-insensitively in the
// current culture, and the translated text is returned.
if (viewModel != null) { return DSMUtilities.ReferenceData.Instance.BarcodeInstrumentTypes.FirstOrDefault(i => i.TypeName.Equals(viewModel.BarcodeInstrumentType.BarcodeInstrumentTypeCode, StringComparison.CurrentCultureIgnoreCase)).Translation; }
return "";
}
}

/// <summary>
/// Gets the type of the dimensioner.
/// </summary>
/// <value>The type of the dimensioner.</value>
public string DimensionerType {
get {
// Gives a value only when the configuration view model is a dimensioning configuration. Any other
// type yields "".
var viewModel = _configurationViewModel as IDeviceDimensioningConfiguration;
if (viewModel != null) { return DSMUtilities.ReferenceData.Instance.DimensionerTypes.FirstOrDefault(i => i.TypeName.Equals(viewModel.Type, StringComparison.CurrentCultureIgnoreCase)).Translation; }
return "";
}
}

/// <summary>
/// Gets the type of the weighing instrument. PLEASE USE THIS AND NOT INSTRUMENTTYPE
/// Returns the instrument type description so take care when using customized device weighing configuration where no entry is found.
/// Return then is ""
/// </summary>
/// <value>The type of the weighing instrument.</value>
public string WeighingInstrumentType {
get {
// Reads the field rather than the WeighingConfiguration property, so this getter never triggers
// the service fetch. It stays "" until the configuration has been loaded or assigned.
if (_weighingConfiguration == null) { return ""; }
// A configuration whose instrument code has no entry in the reference data yields "" rather than
// null. The code match ignores case.
return DSMUtilities.ReferenceData.Instance.InstrumentTypes.FirstOrDefault(i => i.Code.Equals(_weighingConfiguration.InstrumentType.Code, StringComparison.CurrentCultureIgnoreCase))?.Description ?? "";
}
}

/// <summary>
/// Gets the weighing range.
/// </summary>
/// <value>The weighing range.</value>
public string WeighingRange { get { return _weighingConfiguration?.RangeType?.NumberOfRanges.ToString() ?? ""; } }

/// <summary>
/// Gets the weighing class.
/// </summary>
/// <value>The weighing class.</value>
public string WeighingClass { get { return _weighingConfiguration?.Class?.Name ?? ""; } }

/// <summary>
/// Gets the weighing unit.
/// </summary>
/// <value>The weighing unit.</value>
public string WeighingUnit { get { return _weighingConfiguration?.UnitOfMeasure?.Name ?? ""; } }

/// <summary>
/// Gets the weighing maximum capacity.
/// </summary>
/// <value>The weighing maximum capacity.</value>
public decimal? WeighingMaxCapacity {
get {
decimal? val = null;
// Reads the field only, so no fetch is triggered. It is null until a configuration is present.
if (_weighingConfiguration != null) {
// Capacity1 is always present. Capacities 2 to 4 count only when they have values. For example,
// Capacity1 3 and Capacity2 15, with 3 and 4 unset, gives 15.
var list = new List<decimal> { _weighingConfiguration.Capacity1 };
if (_weighingConfiguration.Capacity2.HasValue) { list.Add(_weighingConfiguration.Capacity2.Value); }
if (_weighingConfiguration.Capacity3.HasValue) { list.Add(_weighingConfiguration.Capacity3.Value); }
if (_weighingConfiguration.Capacity4.HasValue) { list.Add(_weighingConfiguration.Capacity4.Value); }
val = list.Max();
}
return val;
}
}

/// <summary>
/// Gets the weighing minimum d.
/// </summary>
/// <value>The weighing minimum d.</value>
public decimal? WeighingMinD {
get {
decimal? val = null;
// Also reads the field only, so it is null without a loaded configuration.
if (_weighingConfiguration != null) {
// D1 is always present. D2 to D4 are included only when set, and the smallest value wins. For
// example, D1 0.001 and D2 0.005 gives 0.001.
var list = new List<decimal> { _weighingConfiguration.D1 };
if (_weighingConfiguration.D2.HasValue) { list.Add(_weighingConfiguration.D2.Value); }
if (_weighingConfiguration.D3.HasValue) { list.Add(_weighingConfiguration.D3.Value); }
if (_weighingConfiguration.D4.HasValue) { list.Add(_weighingConfiguration.D4.Value); }
val = list.Min();
}
return val;
}
}

/// <summary>
/// The building.
/// </summary>
private string _building;

/// <summary>
/// Gets or sets the building.
/// </summary>
/// <value>The building.</value>
public string Building {
get { return _building; }
set {
if (string.Equals(_building, value, StringComparison.Ordinal)) { return; }
_building = value; IsChanged = true;
this.RaisePropertyChanged(() => Building);
}
}

/// <summary>
/// The floor.
/// </summary>
private string _floor;

/// <summary>
/// Gets or sets the floor.
/// </summary>
/// <value>The floor.</value>
public string Floor {
get { return _floor; }
set {
if (string.Equals(_floor, value, StringComparison.Ordinal)) { return; }
_floor = value; IsChanged = true;
this.RaisePropertyChanged(() => Floor);
}
}

/// <summary>
/// The room.
/// </summary>
private string _room;

/// <summary>
/// Gets or sets the room.
/// </summary>
/// <value>The room.</value>
public string Room {
get { return _room; }
set {
if (string.Equals(_room, value, StringComparison.Ordinal)) { return; }
_room = value; IsChanged = true;
this.RaisePropertyChanged(() => Room);
}
}

/// <summary>
/// The tabsystem changes.
/// </summary>
private bool _applySystemChanges;

/// <summary>
/// Gets or sets the system changes.
/// </summary>
/// <value>The system changes.</value>
public bool ApplySystemChanges {
get { return _applySystemChanges; }
set {
if (Equals(_applySystemChanges, value)) { return; }
_applySystemChanges = value; IsChanged = true;
this.RaisePropertyChanged(() => ApplySystemChanges);
}
}

/// <summary>
/// The location notes.
/// </summary>
private string _locationNotes;

/// <summary>
/// Gets or sets the location notes.
/// </summary>
/// <value>The location notes.</value>
public string LocationNotes {
get { return _locationNotes; }
set {
if (string.Equals(_locationNotes, value, StringComparison.Ordinal)) { return; }
_locationNotes = value; IsChanged = true;
this.RaisePropertyChanged(() => LocationNotes);
}
}

/// <summary>
/// The costcenter.
/// </summary>
private string _customerCostCenter;

/// <summary>
/// Gets or sets the costcenter.
/// </summary>
/// <value>The costcenter.</value>
public string CustomerCostCenter {
get { return _customerCostCenter; }
set {
if (string.Equals(_customerCostCenter, value, StringComparison.Ordinal)) { return; }
_customerCostCenter = value; IsChanged = true;
this.RaisePropertyChanged(() => CustomerCostCenter);
}
}

/// <summary>
/// The ip address.
/// </summary>
private string _ipAddress;

/// <summary>
/// Gets or sets the ip address.
/// </summary>
/// <value>The ip address.</value>
public string IpAddress {
get { return _ipAddress; }
set {
if (string.Equals(_ipAddress, value, StringComparison.Ordinal)) { return; }
_ipAddress = value; IsChanged = true;
this.RaisePropertyChanged(() => IpAddress);
}
}

/// <summary>
/// The customer sticker id.
/// </summary>
private string _stickerId;

/// <summary>
/// Gets or sets the customer sticker id.
/// </summary>
/// <value>The customer sticker id.</value>
public string StickerId {
get { return _stickerId; }
set {
if (string.Equals(_stickerId, value, StringComparison.Ordinal)) { return; }
_stickerId = value; IsChanged = true;
this.RaisePropertyChanged(() => StickerId);
}
}

/// <summary>
/// The added newly to contract.
/// </summary>
private bool _addedNewlyToContract;

/// <summary>
/// Gets or sets a value indicating whether this instance is added newly to the contract.
/// </summary>
/// <value><c>true</c> if this instance is added newly to the contract; otherwise, <c>false</c>.</value>
public bool AddedNewlyToContract {
get { return _addedNewlyToContract; }
set {
if (Equals(_addedNewlyToContract, value)) { return; }
_addedNewlyToContract = value; IsChanged = true;
this.RaisePropertyChanged(() => AddedNewlyToContract);
}
}

/// <summary>
/// The asset number.
/// </summary>
private string _assetNumber;

/// <summary>
/// Gets or sets the asset number.
/// </summary>
/// <value>The asset number.</value>
public string AssetNumber {
get { return _assetNumber; }
set {
if (string.Equals(_assetNumber, value, StringComparison.Ordinal)) { return; }
_assetNumber = value; IsChanged = true;
this.RaisePropertyChanged(() => AssetNumber);
}
}

/// <summary>
/// The alternate asset id.
/// </summary>
private string _alternateAssetId;

/// <summary>
/// Gets or sets the alternate asset identifier.
/// </summary>
/// <value>The alternate asset identifier.</value>
public string AlternateAssetId {
get { return _alternateAssetId; }
set {
if (string.Equals(_alternateAssetId, value, StringComparison.Ordinal)) { return; }
_alternateAssetId = value; IsChanged = true;
this.RaisePropertyChanged(() => AlternateAssetId);
}
}

/// <summary>
/// The last maintenance date.
/// </summary>
private DateTime? _lastMaintenanceDate;

/// <summary>
/// Gets or sets the last maintenance date.
/// </summary>
/// <value>The last maintenance date.</value>
public DateTime? LastMaintenanceDate {
get { return _lastMaintenanceDate; }
set {
// Nullable.Equals treats two nulls as equal. Clearing an already empty date therefore does not set
// IsChanged.
if (Nullable.Equals(_lastMaintenanceDate, value)) { return; }
_lastMaintenanceDate = value; IsChanged = true;
this.RaisePropertyChanged(() => LastMaintenanceDate);
}
}

/// <summary>
/// The last maintenance service technician.
/// </summary>
private string _lastMaintenanceTechnician;

/// <summary>
/// Gets or sets the last maintenance service technician.
/// </summary>
/// <value>The last maintenance service technician.</value>
public string LastMaintenanceTechnician {
get { return _lastMaintenanceTechnician; }
set {
if (string.Equals(_lastMaintenanceTechnician, value, StringComparison.Ordinal)) { return; }
_lastMaintenanceTechnician = value; IsChanged = true;
this.RaisePropertyChanged(() => LastMaintenanceTechnician);
}
}

/// <summary>
/// The purchase date.
/// </summary>
private DateTime? _purchaseDate;

/// <summary>
/// Gets or sets the purchase date.
/// </summary>
/// <value>The purchase date.</value>
public DateTime? PurchaseDate {
get { return _purchaseDate; }
set {
if (Nullable.Equals(_purchaseDate, value)) { return; }
_purchaseDate = value; IsChanged = true;
this.RaisePropertyChanged(() => PurchaseDate);
}
}

/// <summary>
/// The installed on.
/// </summary>
private DateTime? _installDate;

/// <summary>
/// Gets or sets the installed on.
/// </summary>
/// <value>The installed on.</value>
public DateTime? InstallDate {
get { return _installDate; }
set {
if (Nullable.Equals(_installDate, value)) { return; }
_installDate = value; IsChanged = true;
this.RaisePropertyChanged(() => InstallDate);
}
}

/// <summary>
/// The warranty date.
/// </summary>
private DateTime? _warrantyStartDate;

/// <summary>
/// Gets or sets the warranty start date.
/// </summary>
/// <value>The warranty start date.</value>
public DateTime? WarrantyStartDate {
get { return _warrantyStartDate; }
set {
if (Nullable.Equals(_warrantyStartDate, value)) { return; }
_warrantyStartDate = value; IsChanged = true;
this.RaisePropertyChanged(() => WarrantyStartDate);
}
}

/// <summary>
/// The warranty end date.
/// </summary>
private DateTime? _warrantyEndDate;

/// <summary>
/// Gets or sets the warranty end date.
/// </summary>
/// <value>The warranty end date.</value>
public DateTime? WarrantyEndDate {
get { return _warrantyEndDate; }
set {
if (Nullable.Equals(_warrantyEndDate, value)) { return; }
_warrantyEndDate = value; IsChanged = true;
this.RaisePropertyChanged(() => WarrantyEndDate);
}
}

/// <summary>
/// The out of service date.
/// </summary>
private DateTime? _outOfServiceDate;

/// <summary>
/// Gets or sets the out of service date.
/// </summary>
/// <value>The out of service date.</value>
public DateTime? OutOfServiceDate {
get { return _outOfServiceDate; }
set {
if (Nullable.Equals(_outOfServiceDate, value)) { return; }
_outOfServiceDate = value; IsChanged = true;
this.RaisePropertyChanged(() => OutOfServiceDate);
}
}

/// <summary>
/// The legal for trade.
/// </summary>
private bool _legalForTrade;

/// <summary>
/// Gets or sets a value indicating whether this <see cref="DeviceDetails"/> is legal for trade.
/// </summary>
/// <value><c>true</c> if legal for trade; otherwise, <c>false</c>.</value>
public bool LegalForTrade {
get { return _legalForTrade; }
set {
if (Equals(_legalForTrade, value)) { return; }
_legalForTrade = value; IsChanged = true;
this.RaisePropertyChanged(() => LegalForTrade);
}
}

/// <summary>
/// The legel for trade number.
/// </summary>
private string _legalForTradeNumber;

/// <summary>
/// Gets or sets the legel for trade number.
/// </summary>
/// <value>The legel for trade number.</value>
public string LegalForTradeNumber {
get { return _legalForTradeNumber; }
set {
if (string.Equals(_legalForTradeNumber, value, StringComparison.Ordinal)) { return; }
_legalForTradeNumber = value; IsChanged = true;
this.RaisePropertyChanged(() => LegalForTradeNumber);
}
}

/// <summary>
/// The softwareversion.
/// </summary>
private string _softwareVersion;

/// <summary>
/// Gets or sets the software version.
/// </summary>
/// <value>The software version.</value>
public string SoftwareVersion {
get { return _softwareVersion; }
set {
if (string.Equals(_softwareVersion, value, StringComparison.Ordinal)) { return; }
_softwareVersion = value; IsChanged = true;
this.RaisePropertyChanged(() => SoftwareVersion);
}
}

/// <summary>
/// The is seal broken.
/// </summary>
private bool _isSealBroken;

/// <summary>
/// Gets or sets a value indicating whether this instance is seal broken.
/// </summary>
public bool IsSealBroken {
get { return _isSealBroken; }
set {
if (Equals(_isSealBroken, value)) { return; }
_isSealBroken = value; IsChanged = true;
this.RaisePropertyChanged(() => IsSealBroken);
}
}

/// <summary>
/// The reference product identifier.
/// </summary>
private string _referenceProductId;

/// <summary>
/// Gets or sets the reference product identifier.
/// </summary>
/// <value>The reference product identifier.</value>
public string ReferenceProductId {
get { return _referenceProductId; }
set {
if (string.Equals(_referenceProductId, value, StringComparison.Ordinal)) { return; }
_referenceProductId = value; IsChanged = true;
this.RaisePropertyChanged(() => ReferenceProductId);
}
}

/// <summary>
/// The reference product description.
/// </summary>
private string _referenceProductDescription;

/// <summary>
/// Gets or sets the reference product description.
/// </summary>
/// <value>The reference product description.</value>
public string ReferenceProductDescription {
get { return _referenceProductDescription; }
set {
if (string.Equals(_referenceProductDescription, value, StringComparison.Ordinal)) { return; }
_referenceProductDescription = value; IsChanged = true;
this.RaisePropertyChanged(() => ReferenceProductDescription);
}
}

/// <summary>
/// The special environment factor.
/// </summary>
private bool _specialEnvironmentFactor;

/// <summary>
/// Gets or sets a value indicating whether [special environment factor].
/// </summary>
public bool SpecialEnvironmentFactor {
get { return _specialEnvironmentFactor; }
set {
if (Equals(_specialEnvironmentFactor, value)) { return; }
_specialEnvironmentFactor = value; IsChanged = true;
this.RaisePropertyChanged(() => SpecialEnvironmentFactor);
}
}

/// <summary>
/// The environmental code.
/// </summary>
private string _environmentalCode;

/// <summary>
/// Gets or sets the environmental code.
/// </summary>
/// <value>The environmental code.</value>
public string EnvironmentalCode {
get { return _environmentalCode; }
set {
if (string.Equals(_environmentalCode, value, StringComparison.Ordinal)) { return; }
_environmentalCode = value; IsChanged = true;
this.RaisePropertyChanged(() => EnvironmentalCode);
}
}

/// <summary>
/// The SMART configuration key.
/// </summary>
private string _smartConfigKey;

/// <summary>
/// Gets or sets the SMART configuration key.
/// </summary>
/// <value>The SMART configuration key.</value>
public string SmartConfigKey {
get { return _smartConfigKey; }
set {
if (string.Equals(_smartConfigKey, value, StringComparison.Ordinal)) { return; }
_smartConfigKey = value; IsChanged = true;
this.RaisePropertyChanged(() => SmartConfigKey);
}
}

/// <summary>
/// The manufacturer name.
/// </summary>
private string _manufacturerName;

/// <summary>
/// Gets or sets the name of the manufacturer.
/// </summary>
/// <value>The name of the manufacturer.</value>
public string ManufacturerName {
get { return _manufacturerName; }
set {
if (string.Equals(_manufacturerName, value, StringComparison.Ordinal)) { return; }
_manufacturerName = value; IsChanged = true;
this.RaisePropertyChanged(() => ManufacturerName);
}
}

/// <summary>
/// The service device note 1.
/// </summary>
private string _serviceNote1;

/// <summary>
/// Gets or sets the service device note1.
/// </summary>
/// <value>The service device note1.</value>
public string ServiceNote1 {
get { return _serviceNote1; }
set {
if (string.Equals(_serviceNote1, value, StringComparison.Ordinal)) { return; }
_serviceNote1 = value; IsChanged = true;
this.RaisePropertyChanged(() => ServiceNote1);
}
}

/// <summary>
/// The service device note 2.
/// </summary>
private string _serviceNote2;

/// <summary>
/// Gets or sets the service device note2.
/// </summary>
/// <value>The service device note2.</value>
public string ServiceNote2 {
get { return _serviceNote2; }
set {
if (string.Equals(_serviceNote2, value, StringComparison.Ordinal)) { return; }
_serviceNote2 = value; IsChanged = true;
this.RaisePropertyChanged(() => ServiceNote2);
}
}

/// <summary>
/// The service device note 3.
/// </summary>
private string _serviceNote3;

/// <summary>
/// Gets or sets the service device note3.
/// </summary>
/// <value>The service device note3.</value>
public string ServiceNote3 {
get { return _serviceNote3; }
set {
if (string.Equals(_serviceNote3, value, StringComparison.Ordinal)) { return; }
_serviceNote3 = value; IsChanged = true;
this.RaisePropertyChanged(() => ServiceNote3);
}
}

/// <summary>
/// The device i base note 1.
/// </summary>
private string _iBaseNote1;

/// <summary>
/// Gets or sets the device iBasenote1.
/// </summary>
/// <value>The device iBasenote1.</value>
public string IBaseNote1 {
get { return _iBaseNote1; }
set {
if (string.Equals(_iBaseNote1, value, StringComparison.Ordinal)) { return; }
_iBaseNote1 = value; IsChanged = true;
this.RaisePropertyChanged(() => IBaseNote1);
}
}

/// <summary>
/// The device i base note 2.
/// </summary>
private string _iBaseNote2;

/// <summary>
/// Gets or sets the device iBasenote2.
/// </summary>
/// <value>The device iBasenote2.</value>
public string IBaseNote2 {
get { return _iBaseNote2; }
set {
if (string.Equals(_iBaseNote2, value, StringComparison.Ordinal)) { return; }
_iBaseNote2 = value; IsChanged = true;
this.RaisePropertyChanged(() => IBaseNote2);
}
}

/// <summary>
/// The device i base note 3.
/// </summary>
private string _iBaseNote3;

/// <summary>
/// Gets or sets the device iBasenote3.
/// </summary>
/// <value>The device iBasenote3.</value>
public string IBaseNote3 {
get { return _iBaseNote3; }
set {
if (string.Equals(_iBaseNote3, value, StringComparison.Ordinal)) { return; }
_iBaseNote3 = value; IsChanged = true;
this.RaisePropertyChanged(() => IBaseNote3);
}
}

/// <summary>
/// The configurationnote.
/// </summary>
private string _configurationNotes;

/// <summary>
/// Gets or sets the configuration notes.
/// </summary>
/// <value>The configuration notes.</value>
public string ConfigurationNotes {
get { return _configurationNotes; }
set {
if (string.Equals(_configurationNotes, value, StringComparison.Ordinal)) { return; }
_configurationNotes = value; IsChanged = true;
this.RaisePropertyChanged(() => ConfigurationNotes);
}
}

/// <summary>
/// The service hierarchy id.
/// </summary>
private string _serviceHierarchyId;

/// <summary>
/// Gets or sets the service hierarchy identifier.
/// </summary>
/// <value>The service hierarchy identifier.</value>
public string ServiceHierarchyId {
get { return _serviceHierarchyId; }
set {
if (string.Equals(_serviceHierarchyId, value, StringComparison.Ordinal)) { return; }
_serviceHierarchyId = value; IsChanged = true;
// ModelName falls back to the service hierarchy id when no device is found, so it is notified
// along with this id.
this.RaisePropertyChanged(() => ModelName);
this.RaisePropertyChanged(() => ServiceHierarchyId);
}
}

/// <summary>
/// The service hierarchy.
/// </summary>
private IServiceHierarchy _serviceHierarchy;

/// <summary>
/// Gets or sets the service hierarchy.
/// </summary>
/// <value>The service hierarchy.</value>
public IServiceHierarchy ServiceHierarchy {
get { return _serviceHierarchy; }
set {
// Reference comparison. Only assigning a different instance marks the object changed.
if (_serviceHierarchy == value) { return; }
_serviceHierarchy = value; IsChanged = true;
this.RaisePropertyChanged(() => ServiceHierarchy);
}
}

/// <summary>
/// The service history.
/// </summary>
private string _serviceHistory;

/// <summary>
/// Gets or sets the service history.
/// </summary>
/// <value>The service history.</value>
public string ServiceHistory {
get { return _serviceHistory; }
set {
if (string.Equals(_serviceHistory, value, StringComparison.Ordinal)) { return; }
_serviceHistory = value; IsChanged = true;
this.RaisePropertyChanged(() => ServiceHistory);
}
}

/// <summary>
/// The verified until date.
/// </summary>
private DateTime? _verifiedUntilDate;

/// <summary>
/// Gets or sets the verified until date.
/// </summary>
/// <value>The verified until date.</value>
public DateTime? VerifiedUntilDate {
get { return _verifiedUntilDate; }
set {
if (Nullable.Equals(_verifiedUntilDate, value)) { return; }
_verifiedUntilDate = value; IsChanged = true;
this.RaisePropertyChanged(() => VerifiedUntilDate);
}
}

/// <summary>
/// The contract coverage.
/// </summary>
private IContractCoverage _contractCoverage;

/// <summary>
/// Gets or sets the contract coverage.
/// </summary>
/// <value>The contract coverage.</value>
public IContractCoverage ContractCoverage {
get { return _contractCoverage; }
set {
// Reference comparison, as with the other entity-valued properties.
if (_contractCoverage == value) { return; }
_contractCoverage = value; IsChanged = true;
this.RaisePropertyChanged(() => ContractCoverage);
}
}

/// <summary>
/// The sales org.
/// </summary>
private ISalesOrg _salesOrg;

/// <summary>
/// Gets or sets the sales org.
/// </summary>
/// <value>The sales org.</value>
public ISalesOrg SalesOrg {
get { return _salesOrg; }
set {
if (_salesOrg == value) { return; }
_salesOrg = value; IsChanged = true;
this.RaisePropertyChanged(() => SalesOrg);
}
}

/// <summary>
/// The hazard found.
/// </summary>
private bool _hazardFound;

/// <summary>
/// Gets or sets a value indicating whether [hazard found].
/// </summary>
public bool HazardFound {
get { return _hazardFound; }
set {
if (Equals(_hazardFound, value)) { return; }
_hazardFound = value; IsChanged = true;
this.RaisePropertyChanged(() => HazardFound);
}
}

/// <summary>
/// The added newly to CSA.
/// </summary>
private string _addedNewlyToCSA;

/// <summary>
/// Gets or sets the added newly to CSA.
/// </summary>
/// <value>The added newly to CSA.</value>
public string AddedNewlyToCSA {
get { return _addedNewlyToCSA; }
set {
if (string.Equals(_addedNewlyToCSA, value, StringComparison.Ordinal)) { return; }
_addedNewlyToCSA = value; IsChanged = true;
this.RaisePropertyChanged(() => AddedNewlyToCSA);
}
}

#endregion
}}
