/*
 * Wraps one AutomaticWeighingConfigViewModel built from a device view model, either new or seeded
 * from an existing weighing configuration. The wrapper counts as valid only when its own base
 * validation passes and the inner view model exists and is valid.
 */
using BELDAVIK.Core.MVVM;
using BELDAVIK.WPF.Core;
using BELDAVIK.Devices.Features.Edit;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace BELDAVIK.Devices.Features.Configurations
{
    public class AWIConfigWrapperViewModel : ValidatedViewModel
    {
        private AutomaticWeighingConfigViewModel _viewModel;

        public AutomaticWeighingConfigViewModel AutomaticWeighingConfigViewModel
        {
            get { return _viewModel; }
            set
            {
                if (this._viewModel == value)
                    return;

                _viewModel = value;
                // IsValid depends on the inner view model, so swapping it must re-announce IsValid
                // as well as the property itself.
                this.OnPropertyChanged("IsValid");
                this.OnPropertyChanged("AutomaticWeighingConfigViewModel");
            }
        }

        public AWIConfigWrapperViewModel(DeviceViewModel deviceVm)
        {
            AutomaticWeighingConfigViewModel = new AutomaticWeighingConfigViewModel(deviceVm);
            StartValidation();
        }
        public AWIConfigWrapperViewModel(DeviceViewModel deviceVm, IDeviceAutomaticWeighingConfiguration config) : this(deviceVm)
        {
            // The chained constructor first builds a default inner view model and starts
            // validation; this replacement then goes through the setter, which raises IsValid
            // again.
            this.AutomaticWeighingConfigViewModel = new AutomaticWeighingConfigViewModel(deviceVm, config);
        }

        public override bool IsValid => base.IsValid && this.AutomaticWeighingConfigViewModel != null && this.AutomaticWeighingConfigViewModel.IsValid;

    }
}
