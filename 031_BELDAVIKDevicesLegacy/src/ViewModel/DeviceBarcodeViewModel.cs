/*
 * A WPF view model that lets the user pick a barcode instrument type for a device. It loads the
 * localized list of types, the barcode configurations of a model and the device's stored
 * configuration through asynchronous proxy calls, and saves the choice with synchronous calls. The
 * chosen type is held in _barcodeInstrumentType and may come from the model configuration, from
 * the device configuration or from the first listed type, depending on which data is already
 * present. A FluentValidation validator at the end requires a chosen type, which
 * SaveDeviceConfiguration reads when it builds the record.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BELDAVIK.WPF.Core;
using DSMUtilities;
using DSMUtilities.Localization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core.DataModels;
using FluentValidation;
using System.Linq;
using BELDAVIK.Devices.Legacy.Dto;

namespace BELDAVIK.Devices.Legacy.ViewModel
{
    public class DeviceBarcodeViewModel : DSMBaseViewModel, IDeviceConfigurationViewModel
    {
        protected readonly IProxyFactory _factory;
        private readonly Action<object, EventArgs<Exception>> _onException;
        private readonly Action _setBusy;
        private readonly Action _setIdle;

        /// <summary>
        /// The selected model configuration and the device's stored configuration. The latter stays
        /// null until LoadDeviceConfiguration's callback runs, and afterwards holds whatever the
        /// service returned from the latest save.
        /// </summary>
        private IModelBarcodeConfiguration _modelBarcodeConfiguration;
        private IDeviceBarcodeConfiguration _deviceBarcodeConfiguration;
        private TypeLocalizationContract _barcodeInstrumentType;

        public DeviceBarcodeViewModel(Action<object, EventArgs<Exception>> onException, Action complete, Dictionary<string, bool> asyncComplete, Action setBusy, Action setIdle)
        {
            _factory = Proxy.Current.Factory;
            _onException = onException;
            _setBusy = setBusy;
            _setIdle = setIdle;
            Init(complete, asyncComplete);
        }

        internal void Init(Action complete, Dictionary<string, bool> asyncComplete)
        {
            var barcodeTypeLocalizationProxy = _factory.CreateProxy<IBarcodeInstrumentTypeProcess>();
            // Passes false under this proxy's string key before the call starts; the callback
            // passes true with complete under the same key, so the caller's shared asyncComplete
            // dictionary tracks this load.
            Helpers.UpdateStatus(barcodeTypeLocalizationProxy.ToString(), false, asyncComplete, null);
            barcodeTypeLocalizationProxy.ExceptionOccurred += (sender, e) => _onException(sender, e);
            barcodeTypeLocalizationProxy.BeginCall(x => x.GetTranslations(TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code, TranslationFactory.Instance.TranslationSupport.DefaultLanguage.Code), instrumentTypes =>
            {
                BarcodeInstrumentTypes = new ObservableCollection<TypeLocalizationContract>(instrumentTypes);
                // A type is chosen here only when none is selected yet and a model configuration
                // is set. If the model configuration has no Name, the first type is used.
                // Otherwise the device configuration's code is matched against TypeName: code "X"
                // matches the entry whose TypeName is "X", and with no device configuration the
                // first type is used. Without a model configuration nothing is selected.
                if(_barcodeInstrumentType == null && _modelBarcodeConfiguration != null && _modelBarcodeConfiguration.Name == null)
                {
                    BarcodeInstrumentType = BarcodeInstrumentTypes.FirstOrDefault();
                }
                else if(_barcodeInstrumentType == null && _modelBarcodeConfiguration != null && ModelBarcodeConfiguration.Name != null)
                {
                    BarcodeInstrumentType = _deviceBarcodeConfiguration != null && _deviceBarcodeConfiguration.BarcodeInstrumentType != null ? BarcodeInstrumentTypes.FirstOrDefault(x => x.TypeName == _deviceBarcodeConfiguration.BarcodeInstrumentType.BarcodeInstrumentTypeCode) : instrumentTypes.FirstOrDefault();
                }
                // The list is replaced with a new collection rather than filled in place, so the
                // binding has to be told that the property changed.
                RaisePropertyChanged(() => BarcodeInstrumentTypes);
                Helpers.UpdateStatus(barcodeTypeLocalizationProxy.ToString(), true, asyncComplete, complete);
            }, null);
        }

        public ObservableCollection<TypeLocalizationContract> BarcodeInstrumentTypes
        {
            get;set;
        }
        public ObservableCollection<IModelBarcodeConfiguration> ModelBarcodeConfigurations
        {
            get;set;
        }

        public TypeLocalizationContract BarcodeInstrumentType
        {
            get
            {
                return _barcodeInstrumentType;
            }
            set
            {
                if(_barcodeInstrumentType != value)
                {
                    _barcodeInstrumentType = value;
                    RaisePropertyChanged(() => BarcodeInstrumentType);
                }
            }
        }

        public IModelBarcodeConfiguration ModelBarcodeConfiguration
        {
            get
            {
                return _modelBarcodeConfiguration;
            }
            set
            {
                _modelBarcodeConfiguration = value;
                if (_modelBarcodeConfiguration != null)
                {
                    if (value.BarcodeInstrumentType != null)
                    {
                        // Matches by TypeName against the configuration's code, and a code with no
                        // matching entry clears the selection. A null configuration leaves the
                        // current selection as it is.
                        BarcodeInstrumentType = BarcodeInstrumentTypes.FirstOrDefault(x => x.TypeName == value.BarcodeInstrumentType.BarcodeInstrumentTypeCode);
                    }
                    else
                    {
                        BarcodeInstrumentType = null;
                    }
                }
                RaisePropertyChanged(() => ModelBarcodeConfiguration);
                // IsValid is raised on every assignment, because the selected model configuration
                // can change validity.
                RaisePropertyChanged(() => IsValid);
            }

        }




        public void LoadDeviceConfiguration(IDevice device, Action loadDeviceProperties)
        {
            var deviceBarcodeConfigurationProxy = _factory.CreateProxy<IDeviceBarcodeConfigurationProcess>();
            deviceBarcodeConfigurationProxy.ExceptionOccurred += (sender, e) => _onException(sender, e);
            // The callback always runs loadDeviceProperties, even when the device has no stored
            // configuration.
            deviceBarcodeConfigurationProxy.BeginCall(x => x.GetDeviceBarcodeConfigurationByDevice(device.EntityId.Id),
                deviceBarcodeConfiguration =>
                {
                    _deviceBarcodeConfiguration = deviceBarcodeConfiguration;
                    if (_deviceBarcodeConfiguration != null)
                    {
                        LoadConfigurationBarcodeProperties();
                    }

                    loadDeviceProperties();

                },
                null);
        }

        public void RaiseValidationsPropertyChanged()
        {
            RaisePropertyChanged(() => BarcodeInstrumentType);
        }

        private void LoadConfigurationBarcodeProperties()
        {
            // If the translations have not arrived yet, nothing is selected here. The Init
            // callback later reads _deviceBarcodeConfiguration in its second branch instead.
            if (_deviceBarcodeConfiguration.BarcodeInstrumentType != null && BarcodeInstrumentTypes != null)
            {
                BarcodeInstrumentType = BarcodeInstrumentTypes.FirstOrDefault(x => x.TypeName == _deviceBarcodeConfiguration.BarcodeInstrumentType.BarcodeInstrumentTypeCode);
            }
        }

        public void SetModelConfigurationToNull()
        {
            ModelBarcodeConfiguration = null;
        }

        public void UpdateConfiguration()
        {
            RaisePropertyChanged(() => BarcodeInstrumentTypes);
            // A list with exactly one type selects that type automatically. Longer or empty lists
            // keep the current selection.
            if (BarcodeInstrumentTypes != null && BarcodeInstrumentTypes.Count == 1)
            {
                BarcodeInstrumentType = BarcodeInstrumentTypes.FirstOrDefault();
            }
        }

        public void SaveDeviceConfiguration(IDevice device)
        {
            var deviceBarcodeConfigurationProxy = _factory.CreateProxy<IDeviceBarcodeConfigurationProcess>();

            // With no loaded configuration, the service supplies a fresh one, so the save creates
            // a record instead of updating one.
            if (_deviceBarcodeConfiguration == null)
            {
                _deviceBarcodeConfiguration = deviceBarcodeConfigurationProxy.Call(x => x.InitializeDeviceBarcodeConfiguration());
            }

            ApplyConfigurationBarcodeProperties(device);

            // The returned configuration replaces the field, so a later save in the same session
            // updates this record.
            _deviceBarcodeConfiguration = deviceBarcodeConfigurationProxy.Call(x => x.AddUpdateDeviceBarcodeConfiguration(_deviceBarcodeConfiguration));
        }

        private void ApplyConfigurationBarcodeProperties(IDevice device)
        {
            _deviceBarcodeConfiguration.Device = device;
            // A new instrument-type object is built on every save, carrying only the code copied
            // from the selected type's TypeName. BarcodeInstrumentType must be non-null here,
            // which the validator requires.
            _deviceBarcodeConfiguration.BarcodeInstrumentType = Proxy.Current.Get<IBarcodeInstrumentType>();
            _deviceBarcodeConfiguration.BarcodeInstrumentType.BarcodeInstrumentTypeCode = BarcodeInstrumentType.TypeName;
        }


        public void LoadModelConfigurations(LightModel model, string manufacturerName)
        {
            if(model != null)
            {
                var modelBarcodeConfigurationProxy = _factory.CreateProxy<IModelBarcodeConfigurationProcess>();
                // The busy state is set before the call and cleared at the start of the success
                // callback.
                _setBusy();
                modelBarcodeConfigurationProxy.ExceptionOccurred += (sender, e) => _onException(sender, e);
                modelBarcodeConfigurationProxy.BeginCall(x => x.GetModelBarcodeConfigurationsByModelNameAndManufacturer(model.Name, manufacturerName),
                    barcodeConfiguration =>
                    {
                        _setIdle();
                        // The whole collection is replaced with the service result, and the change
                        // is raised by hand.
                        ModelBarcodeConfigurations = new ObservableCollection<IModelBarcodeConfiguration>(barcodeConfiguration);
                        RaisePropertyChanged(() => ModelBarcodeConfigurations);
                    },
                    null);
            }
            else
            {
                // A null model clears the selected model configuration. Because the setter skips
                // type matching for null, the selected instrument type stays unchanged.
                ModelBarcodeConfiguration = null;
            }
        }
    }

    /// <summary>
    /// An empty generic base that ties these validators to IDeviceConfigurationViewModel types.
    /// </summary>
    public class DeviceBarcodeConfigurationValidationBase<T> : AbstractValidator<T>
        where T : IDeviceConfigurationViewModel
    {

    }
    public class DeviceBarcodeConfigurationValidation : DeviceBarcodeConfigurationValidationBase<DeviceBarcodeViewModel>
    {
        public DeviceBarcodeConfigurationValidation()
        {
            // A device configuration is valid only when an instrument type is selected.
            RuleFor(x => x.BarcodeInstrumentType).NotNull();
        }
    }
}
