/*
 * Contract for a device configuration view model that reports validation state and change
 * notifications, loads configurations for a model or device, saves into a device, and can clear
 * its model configuration.
 */
using System;
using System.ComponentModel;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using BELDAVIK.Devices.Legacy.Dto;

namespace BELDAVIK.Devices.Legacy.ViewModel
{
    public interface IDeviceConfigurationViewModel : INotifyPropertyChanged
    {
        string Error { get; }
        bool HasWarnings { get; }
        bool IsValid { get; }
        void LoadModelConfigurations(LightModel model, string manufacturerName);
        void SaveDeviceConfiguration(IDevice device);
        void RaiseValidationsPropertyChanged();
        /// <summary>
        /// The Action argument is a callback the implementation can invoke to load device
        /// properties.
        /// </summary>
        void LoadDeviceConfiguration(IDevice device, Action loadDeviceProperties);
        void UpdateConfiguration();
        void SetModelConfigurationToNull();
    }
}
