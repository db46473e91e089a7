/*
 * Holds the data for proposing a new serial number for one device of a customer, plus its
 * FluentValidation rules. The constructor asynchronously loads the customer's devices and proposed
 * devices. The validator then rejects a proposal that is empty, too long, equal to the current
 * serial, already used by another device's serial or proposed serial, or that fails the serial
 * pattern.
 */
using FluentValidation;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Common;
using BELDAVIK.WPF.Core.FormValidation;
using static DSMUtilities.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELDAVIK.Devices.Legacy.ViewModel
{
    public class ProposeSerialNumberViewModel : DSMBaseViewModel
    {
        public IList<IDevice> CustomerDevices { get; set; }
        public ICustomer Customer { get; set; }
        public string SerialNumber { get; private set; }
        public string ProposedSerialNumber { get; set; }

        public ProposeSerialNumberViewModel(ICustomer customer, string serialNumber)
        {
            SerialNumber = serialNumber;
            Customer = customer;

            // With no customer, nothing is loaded and CustomerDevices stays null.
            if (customer != null)
            {
                // Busy is set before the first call and cleared only in the inner callback, after
                // both lists have arrived.
                SetBusy();
                var deviceProxy = Current.Factory.CreateProxy<IDeviceProcess>();
                deviceProxy.BeginCall(x => x.GetDevicesByCustomerLocationNumber(customer.CustomerLocationNumber), (devices) =>
                {
                    // The proposed-device request starts inside the first callback, so the two
                    // loads run one after the other.
                    deviceProxy.BeginCall(x => x.GetProposedDevicesByCustomerLocationNumber(customer.CustomerLocationNumber),
                        (proposedDevices) =>
                        {
                            // Excludes the device being edited by exact, case-sensitive serial
                            // match, and raises the change notification so the view picks up the
                            // new list.
                            CustomerDevices = devices.Concat(proposedDevices).Where(x => x.SerialNumber != serialNumber).ToList();
                            RaisePropertyChanged(() => CustomerDevices);
                            SetIdle();
                        });                   
                });
            }
        }
    }

    public class ProposeSerialNumberViewModelValidation : AbstractValidator<ProposeSerialNumberViewModel>
    {
        private readonly string _serialNumberRegex;

        public ProposeSerialNumberViewModelValidation()
        {
            _serialNumberRegex = RegexValidationExpression.DeviceSerialNumberRegexExpression;

            // Messages are looked up from the translation dictionary once, when the validator is
            // built.
            RuleFor(x => x.ProposedSerialNumber)
                .Length(1, 40).WithMessage(TranslationDictionary.GetText("MESSAGE_ERROR_SERIAL_LENGTH"))
                .Must((vm, sn) => sn != null && sn != vm.SerialNumber &&
                    !vm.CustomerDevices.Any(device => device.SerialNumber.ToLowerInvariant().Equals(sn, StringComparison.InvariantCultureIgnoreCase)
                    || (!string.IsNullOrEmpty(device.ProposedSerialNumber) && device.ProposedSerialNumber.Equals(sn, StringComparison.InvariantCultureIgnoreCase))))
                .WithMessage(TranslationDictionary.GetText("MESSAGE_ERROR_EXISTING_SERIAL"))
                .Matches(_serialNumberRegex)
                .WithMessage(TranslationDictionary.GetText("MESSAGE_PROPERTY_INCORRECT_SYNTAX"));
        }
    }
}
