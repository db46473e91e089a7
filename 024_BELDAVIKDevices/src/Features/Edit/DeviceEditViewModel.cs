/*
 * Exposes a DeviceDetails object to the edit form through two validated view models whose
 * properties read from and write to that object directly, so edits land in it as they are made.
 * Every setter returns early when the value is unchanged, writes through, then raises
 * PropertyChanged. The paired FluentValidation validators hold the field rules:
 * DeviceDetailsViewModelValidator limits the free-text fields and checks the IP address.
 */
using System;
using System.Collections.Generic;
using BELDAVIK.Core.MVVM;
using BELDAVIK.Devices.Dto;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Helper;
using FluentValidation;
using Common = BELDAVIK.WPF.Core.Common;

namespace BELDAVIK.Devices.Features.Edit
{
	/// <summary>
	/// Exposes only the environmental factors list of the wrapped details object;
	/// DeviceDetailsViewModel reads and writes the same DTO property.
	/// </summary>
	public class EnvironmentalFactorsViewModel : ValidatedViewModel
	{
		private readonly DeviceDetails _deviceDetails;

		public EnvironmentalFactorsViewModel(DeviceDetails deviceDetails)
		{
			_deviceDetails = deviceDetails;
			// Validation starts only after the field is assigned, because every validated property
			// reads through it.
			this.StartValidationAsync();
		}

		public List<EnvironmentalFactor> EnvironmentalFactors
		{
			get => _deviceDetails.EnvironmentalFactors;
			set
			{
				// Compares by reference, so assigning a different list with the same items still
				// writes through and notifies.
				if (ReferenceEquals(EnvironmentalFactors, value)) return;
				_deviceDetails.EnvironmentalFactors = value;
				OnPropertyChanged(nameof(EnvironmentalFactors));
			}
		}
	}

	public class EnvironmentalFactorsViewModelValidator : AbstractValidator<EnvironmentalFactorsViewModel>
	{
		public EnvironmentalFactorsViewModelValidator()
		{
		}
	}

	public class DeviceDetailsViewModel : ValidatedViewModel
	{
		private readonly DeviceDetails _details;

		public DeviceDetailsViewModel(DeviceDetails details)
		{
			_details = details;
			this.StartValidationAsync();
		}

		public string? AlternateModelName
		{
			get => _details.AlternateModelName;
			set
			{
				// Static string.Equals is an ordinal, case-sensitive comparison that treats two
				// nulls as equal, so changing only the letter case still counts as a change.
				if (string.Equals(AlternateModelName, value)) return;
				_details.AlternateModelName = value;
				OnPropertyChanged(nameof(AlternateModelName));
			}
		}

		public string? SoftwareVersion
		{
			get => _details.SoftwareVersion;
			set
			{
				if (string.Equals(SoftwareVersion, value)) return;
				_details.SoftwareVersion = value;
				OnPropertyChanged(nameof(SoftwareVersion));
			}
		}

		public string? ConfigurationNotes
		{
			// The getter turns the literal text backslash-r-backslash-n into Environment.NewLine,
			// while the setter stores the value as given; the early-return check compares against
			// the converted text.
			get => _details.ConfigurationNotes?.Replace("\\r\\n", Environment.NewLine);
			set
			{
				if (string.Equals(ConfigurationNotes, value)) return;
				_details.ConfigurationNotes = value;
				OnPropertyChanged(nameof(ConfigurationNotes));
			}
		}

		public string? CustomerCostCenter
		{
			get => _details.CustomerCostCenter;
			set
			{
				if (string.Equals(CustomerCostCenter, value)) return;
				_details.CustomerCostCenter = value;
				OnPropertyChanged(nameof(CustomerCostCenter));
			}
		}

		public string? IpAddress
		{
			get => _details.IpAddress;
			set
			{
				if (string.Equals(IpAddress, value)) return;
				_details.IpAddress = value;
				OnPropertyChanged(nameof(IpAddress));
			}
		}

		public List<EnvironmentalFactor> EnvironmentalFactors
		{
			get => _details.EnvironmentalFactors;
			set
			{
				if (ReferenceEquals(EnvironmentalFactors, value)) return;
				_details.EnvironmentalFactors = value;
				OnPropertyChanged(nameof(EnvironmentalFactors));
			}
		}

		public bool LegalForTrade
		{
			get => _details.LegalForTrade;
			set
			{
				if (Equals(LegalForTrade, value)) return;
				this._details.LegalForTrade = value;
				this.OnPropertyChanged(nameof(this.LegalForTrade));
			}
		}

		public DateTime? VerifiedUntilDate
		{
			get => this._details.VerifiedUntilDate;
			set
			{
				// Both arguments are nullable, so two nulls return early just as two equal dates
				// do.
				if (DateTime.Equals(VerifiedUntilDate, value)) return;
				this._details.VerifiedUntilDate = value;
				this.OnPropertyChanged(nameof(this.VerifiedUntilDate));
			}
		}

		public string? MTReferenceProduct
		{
			get => this._details.MTReferenceProduct;
			set
			{
				if (string.Equals(this.MTReferenceProduct, value)) return;
				this._details.MTReferenceProduct = value;
				this.OnPropertyChanged(nameof(this.MTReferenceProduct));
			}
		}

		public string? SystemRegistrationNumber
		{
			get => _details.SystemRegistrationNumber;
			set
			{
				if (string.Equals(SystemRegistrationNumber, value)) return;
				_details.SystemRegistrationNumber = value;
				OnPropertyChanged(nameof(SystemRegistrationNumber));
			}
		}

		public string? SalesOrganizationCommonName
		{
			get => _details.SalesOrganizationCommonName;
			set
			{
				if (string.Equals(SalesOrganizationCommonName, value)) return;
				_details.SalesOrganizationCommonName = value;
				OnPropertyChanged(nameof(SalesOrganizationCommonName));
			}
		}
	}

	public class DeviceDetailsViewModelValidator : AbstractValidator<DeviceDetailsViewModel>
	{
		public DeviceDetailsViewModelValidator()
		{
			// The first alternative lets the empty string through; otherwise it needs one or more
			// characters with no pipe, double quote, tab, carriage return or line feed. \z anchors
			// at the very end, so a trailing newline is rejected. For example, "CC-100" passes and
			// "CC|100" fails.
			RuleFor(x => x.CustomerCostCenter).Matches("^\\z|^[^|\"\t\r\n]+\\z").WithMessage(Common.TranslationDictionary.GetText("VALIDATION_SPECIAL_CHARS"));
			// Null or empty addresses skip this rule; any other text must satisfy
			// NetworkHelper.CheckIpAddress.
			RuleFor(x => x.IpAddress).Must(NetworkHelper.CheckIpAddress).When(y => !string.IsNullOrEmpty(y.IpAddress));
			RuleFor(x => x.SoftwareVersion).Matches("^\\z|^[^|\"\t\r\n]+\\z").WithMessage(Common.TranslationDictionary.GetText("VALIDATION_SPECIAL_CHARS"));
			RuleFor(x => x.SystemRegistrationNumber).Matches("^\\z|^[^|\"\t\r\n]+\\z").WithMessage(Common.TranslationDictionary.GetText("VALIDATION_SPECIAL_CHARS"));
		}
	}
}
