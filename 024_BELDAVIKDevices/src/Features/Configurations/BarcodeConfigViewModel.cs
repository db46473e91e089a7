/*
 * Holds the barcode instrument type chosen for a device or model configuration, together with the
 * list of types the user can pick from. The parameterless constructor sets a translated title,
 * fetches all barcode instrument types through a service proxy in the current UI language, and
 * starts validation. The two configuration constructors chain to it, so the list is loaded before
 * they look up the matching type by its code. Each property raises a change notification only when
 * its value actually differs.
 */
using BELDAVIK.Core.MVVM;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using DSMUtilities.Localization;
using System.Collections.Generic;
using System.Linq;

namespace BELDAVIK.Devices.Features.Configurations
{
    public class BarcodeConfigViewModel : ValidatedViewModel
    {
        private bool _canEdit;
        public bool CanEdit
        {
            get => _canEdit;
            set
            {
                if (Equals(_canEdit, value))
                    return;

                _canEdit = value;
                OnPropertyChanged(nameof(CanEdit));
            }
        }

        private IList<IBarcodeInstrumentType> _availableTypes;
        private IBarcodeInstrumentType _type;

        public BarcodeConfigViewModel() : base()
        {
            Title = TranslationSupport.GetText("DEVICE_CONFIG_BARCODE");

            var process = DSMUtilities.Proxy.Current.Factory.CreateProxy<IBarcodeInstrumentTypeProcess>();
            AvailableTypes = process.Call(x => x.GetAllBarcodeInstrumentTypes(TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code)).ToList();

            StartValidationAsync();
        }

        public BarcodeConfigViewModel(IDeviceBarcodeConfiguration config) : this()
        {
            // The match is made by code against the freshly loaded list, so Type holds an instance
            // taken from AvailableTypes rather than the configuration's own object. It is null
            // when no loaded type has that code.
            Type = AvailableTypes.FirstOrDefault(x => x.BarcodeInstrumentTypeCode.Equals(config.BarcodeInstrumentType.BarcodeInstrumentTypeCode));
        }

        public BarcodeConfigViewModel(IModelBarcodeConfiguration config) : this()
        {
            // A null model configuration leaves Type null, so no type is preselected.
            Type = config != null ? AvailableTypes.FirstOrDefault(x => x.BarcodeInstrumentTypeCode.Equals(config.BarcodeInstrumentType.BarcodeInstrumentTypeCode)) : null;
        }

        public IList<IBarcodeInstrumentType> AvailableTypes
        {
            get => _availableTypes;
            set
            {
                if (_availableTypes == value)
                    return;

                _availableTypes = value;
                OnPropertyChanged(nameof(AvailableTypes));
            }
        }

        public IBarcodeInstrumentType Type
        {
            get => _type;
            set
            {
                // This is a reference comparison, so only a different instance (normally one taken
                // from AvailableTypes) triggers a notification.
                if (_type == value)
                    return;

                _type = value;
                OnPropertyChanged(nameof(Type));
            }
        }
    }
}
