/*
 * Drives the summary step of the assignment wizard, where the work confirmation it shares with the
 * wizard is shown and edited before submission. Every bound property reads from and writes
 * straight through to that confirmation, so a value entered here changes the wizard's data at
 * once. Contact edits go through a separate edit flyout model: ShowEditContact fills or clears it,
 * and when it reports IsContactEdited the subscription calls SaveContactInformation, which copies
 * the values into both the displayed contact and the confirmation. Ship-to customer data is
 * reloaded through service proxies in UpdateCustomerviewModel, which the constructor, the edit
 * command and both flyout commands call again.
 */
using VALTEMEX.Data.Core;
namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps
{
	using System;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Reactive.Concurrency;
	using System.Reactive.Linq;
	using System.Windows.Input;

	using Castle.Core.Logging;

	using BELDAVIK.Core.Extensions;
	using BELDAVIK.Customers.Dto;
	using BELDAVIK.EVNOVIK.Features.Contact;
	using BELDAVIK.EVNOVIK.Mapping;
	using BELDAVIK.EVNOVIK.Model;
	using BELDAVIK.WPF.Core;

	using GalaSoft.MvvmLight.CommandWpf;
	using BELDAVIK.EVNOVIK.Core.MVVM;
	using BELDAVIK.EVNOVIK.Core.Rx;

	using DSMUtilities;
	using DSMUtilities.Localization;

	using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
	using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
	using VALTEMEX.Core;
	using VALTEMEX.WPF.Core.DataModels;

	using DSMBusinessEntities = VALTEMEX.Client.BELDAVIK.Business.Entities;

	/// <summary>
	/// Holds no data of its own beyond view models and flyout state; all travel, service, notes,
	/// truck and contact values live on Confirmation, and setters raise change events for sibling
	/// properties that read the same confirmation fields.
	/// </summary>
	public class SummaryStepViewModel : WizardStepViewModel
	{
		private ICommand _editShipToConcatCommand;
		private ICommand _modifyContactCommand;
		private ICommand _replaceContactCommand;
		private ContactViewModel _contactViewModel;
		private EditContactViewModel _editContactViewModel;
		private ShipToContactViewModel _customerModel;
		/// <summary>
		/// Drives the visibility of the ship-to customer flyout; it is set by SuggestShipToChanges
		/// and cleared by both the save and the cancel command.
		/// </summary>
		private bool _isShipToCustomerFlayoutVisible;
		private ICommand _saveShipToContactCommand;
		private ICommand _cancelShipToContactCommand;
		/// <summary>
		/// Internal and technician notes share the single Confirmation.InternalNotes string, joined
		/// by this marker; it is built once per instance from the translated label, so stored notes
		/// written with another translation are not split.
		/// </summary>
		private readonly string _technicianNotesSeparator = $" | {TranslationFactory.Instance.TranslationSupport.GetText("ASSIGNMENT_TECHNICIAN_NOTES")}";

		public SummaryStepViewModel(AssignmentWizardViewModel wizard)
		{
			this.Title = TranslationFactory.Instance.TranslationSupport.GetText("EVNOVIK_SUMMARY");

			this.Confirmation = wizard.Confirmation;
			// A confirmed assignment opens this step read-only.
			this.IsReadOnly = wizard.IsConfirmed;

			this.EditContactViewModel = new EditContactViewModel();
			
			// The edit flyout signals completion through IsContactEdited. The save runs on the
			// thread that raises the change, so the property changes it raises stay on that thread.
			this.Observables.Add(this.EditContactViewModel.OnPropertyChanges(p => p.IsContactEdited)
				.ObserveOn(ImmediateScheduler.Instance)
				.Subscribe(data =>
			{
				if (this.EditContactViewModel.IsContactEdited)
				{
					this.SaveContactInformation(this.EditContactViewModel.IsReplacingContact);
				}
			}));

			// Loads the ship-to customer before the contact view model exists, so
			// CustomerViewModel is ready when the view binds.
			this.UpdateCustomerviewModel();
			this.ContactViewModel = new ContactViewModel();

			// SingleOrDefault yields null when no reference title matches the stored code, and
			// throws if two titles share that code.
			this.ContactViewModel.ContactTitle = DSMUtilities.ReferenceData.Instance.ContactTitles.SingleOrDefault(x => x.ContactTitleCode == this.Confirmation.ContactHonorificTitle);
			this.ContactViewModel.ContactFirstName = Confirmation.ContactFirstName;
			this.ContactViewModel.ContactLastName = Confirmation.ContactLastName;
			this.ContactViewModel.ContactEmail = Confirmation.ContactEmail;
			this.ContactViewModel.ContactPhone = Confirmation.ContactPhone;
			this.ContactViewModel.ContactJobTitle = Confirmation.ContactTitle;
			// Gender is matched against this view model's own Genders list, so the selected item
			// is one of the instances the view can display.
			this.ContactViewModel.ContactGender = this.ContactViewModel.Genders.FirstOrDefault(x => x.Code == this.Confirmation.ContactGender);
			this.ContactViewModel.ContactLanguage =
				DSMUtilities.ReferenceData.Instance.SAPContactLanguages.FirstOrDefault(x => x.Key == this.Confirmation.ContactLanguage);

			// Each stored function code ticks the matching checkbox; codes without a matching
			// entry are skipped.
			this.Confirmation.ContactFunctions.ForEach(
				x =>
					{
						var contavm = this.ContactViewModel.ContactFunctionsVM.FirstOrDefault(xVm => xVm.Code == x);
						if (contavm != null)
						{
							contavm.IsChecked = true;
						}
					});

			// Runs last, after the contact fields are filled, so validation starts from the loaded
			// values.
			this.InitValidation();
		}

		public ContactViewModel ContactViewModel
		{
			get
			{
				return this._contactViewModel;
			}

			set
			{
				// Reference comparison; assigning the same instance raises nothing.
				if (this._contactViewModel == value)
				{
					return;
				}

				this._contactViewModel = value;
				// The modify command, its enabled state and step validity all depend on the
				// contact, so they are refreshed along with it.
				this.RaisePropertyChanged(() => this.ModifyContactCommand);
				this.RaisePropertyChanged(() => this.CanModifyContact);
				this.RaisePropertyChanged(() => this.ReplaceContactCommand);
				this.RaisePropertyChanged(() => this.IsValid);
				this.RaisePropertyChanged(() => this.ContactViewModel);
			}
		}

		public EditContactViewModel EditContactViewModel
		{
			get
			{
				return this._editContactViewModel;
			}

			private set
			{
				if (this._editContactViewModel == value)
				{
					return;
				}

				this._editContactViewModel = value;
				this.RaisePropertyChanged(() => this.ModifyContactCommand);
				this.RaisePropertyChanged(() => this.ReplaceContactCommand);
				this.RaisePropertyChanged(() => this.EditContactViewModel);
			}
		}

		public ICommand EditShipToContactCommand
		{
			get
			{
				if (this._editShipToConcatCommand == null)
				{
					// Created lazily on first read and reused, so the view always binds the same
					// command instance.
					this._editShipToConcatCommand = new RelayCommand(() =>
					{
						this.SuggestShipToChanges();
					});
				}

				return this._editShipToConcatCommand;
			}
		}

		public ICommand ModifyContactCommand
		{
			get
			{
				// Enabled only while the shown contact has both a first and a last name; with no
				// contact to modify, only replace is available.
				return this._modifyContactCommand ?? (this._modifyContactCommand = new RelayCommand(() => this.ShowEditContact(false), () => this.CanModifyContact));
			}
		}

		public bool CanModifyContact => !string.IsNullOrEmpty(this.ContactViewModel.ContactFirstName) && !string.IsNullOrEmpty(this.ContactViewModel.ContactLastName);

		public ICommand ReplaceContactCommand
		{
			get
			{
				// Always enabled; replacing starts from an empty form.
				return this._replaceContactCommand ?? (this._replaceContactCommand = new RelayCommand(() => this.ShowEditContact(true)));
			}
		}

		public WorkConfirmation Confirmation { get; }

		public string InternalNotes
		{
			get
			{
				// Returns the text before the first separator, or all of it when no separator is
				// present. With stored text "pump checked" + separator + "seal worn", this returns
				// "pump checked".
				return !this.Confirmation.InternalNotes.Contains(this._technicianNotesSeparator)
						? this.Confirmation.InternalNotes
						: this.Confirmation.InternalNotes.Split(new string[] { this._technicianNotesSeparator }, StringSplitOptions.None)[0];
			}

			set
			{
				// Compares against the split value, not the raw stored string, so re-entering the
				// same internal text leaves the technician part untouched.
				if (string.Equals(this.InternalNotes, value, StringComparison.Ordinal))
				{
					return;
				}

				// Keeps any technician part: with technician notes "seal worn", setting "new"
				// stores "new" + separator + "seal worn"; with none, the separator is dropped.
				if (!string.IsNullOrEmpty(this.TechnicianNotes))
				{
					this.Confirmation.InternalNotes = value + this._technicianNotesSeparator + this.TechnicianNotes;
				}
				else
				{
					this.Confirmation.InternalNotes = value;
				}

				this.RaisePropertyChanged(() => this.InternalNotes);
			}
		}

		public string TechnicianNotes
		{
			get
			{
				// Returns the text between the first and second separator, or empty when there is
				// none; for "pump checked" + separator + "seal worn" this is "seal worn".
				return !this.Confirmation.InternalNotes.Contains(this._technicianNotesSeparator)
						? string.Empty
						: this.Confirmation.InternalNotes.Split(new string[] { this._technicianNotesSeparator }, StringSplitOptions.None)[1];
			}

			set
			{
				if (string.Equals(this.TechnicianNotes, value, StringComparison.Ordinal))
				{
					return;
				}

				// Always writes the separator, even for an empty value, so clearing technician
				// notes leaves a trailing separator and the getter then returns an empty string.
				this.Confirmation.InternalNotes = this.InternalNotes + this._technicianNotesSeparator + value;
				this.RaisePropertyChanged(() => this.TechnicianNotes);
			}
		}

		public DateTime? TravelStartDate
		{
			get
			{
				// Until a travel start is recorded, the ETA is shown as the start date.
				if (!this.Confirmation.TravelStartTime.HasValue)
				{
					return this.Confirmation.ETA;
				}

				return this.Confirmation.TravelStartTime;
			}

			set
			{
				if (Nullable.Equals(this.TravelStartDate, value))
				{
					return;
				}

				if (value.HasValue)
				{
					// The chosen date is applied to both travel start and end through SetDatePart,
					// so picking a new start date moves the end along with it.
					this.Confirmation.TravelStartTime = this.Confirmation.TravelStartTime.SetDatePart(value.Value);
					this.Confirmation.TravelEndTime = this.Confirmation.TravelEndTime.SetDatePart(value.Value);

					// Travel and service fields share the same underlying confirmation values, so
					// all of them are re-raised.
					this.RaisePropertyChanged(() => this.TravelStartTime);
					this.RaisePropertyChanged(() => this.TravelEndDate);
					this.RaisePropertyChanged(() => this.TravelEndTime);

					this.RaisePropertyChanged(() => this.ServiceStartDate);
					this.RaisePropertyChanged(() => this.ServiceStartTime);
					this.RaisePropertyChanged(() => this.ServiceEndDate);
				}

				// Raised even when a null is passed and nothing was stored, so the view re-reads
				// the current value.
				this.RaisePropertyChanged(() => this.TravelStartDate);
			}
		}

		public DateTime? TravelStartTime
		{
			get
			{
				return this.Confirmation.TravelStartTime;
			}

			set
			{
				if (Nullable.Equals(this.TravelStartTime, value))
				{
					return;
				}

				if (value.HasValue)
				{
					// The date comes from TravelStartDate, which falls back to the ETA; a first
					// time entry is therefore placed on the ETA's date.
					this.Confirmation.TravelStartTime = this.TravelStartDate.SetTimePart(value.Value);
				}

				this.RaisePropertyChanged(() => this.TravelStartDate);
				this.RaisePropertyChanged(() => this.TravelEndDate);
				this.RaisePropertyChanged(() => this.TravelEndTime);

				this.RaisePropertyChanged(() => this.ServiceStartDate);
				this.RaisePropertyChanged(() => this.ServiceStartTime);
				this.RaisePropertyChanged(() => this.ServiceEndDate);

				this.RaisePropertyChanged(() => this.TravelStartTime);
			}
		}

		public DateTime? TravelEndDate
		{
			get
			{
				// Both the travel end date and end time read the same TravelEndTime value; the two
				// setters only differ in which part they replace.
				return this.Confirmation.TravelEndTime;
			}

			set
			{
				if (Nullable.Equals(this.TravelEndDate, value))
				{
					return;
				}

				if (value.HasValue)
				{
					this.Confirmation.TravelEndTime = this.Confirmation.TravelEndTime.SetDatePart(value.Value);

					this.RaisePropertyChanged(() => this.TravelStartTime);
					this.RaisePropertyChanged(() => this.TravelStartDate);
					this.RaisePropertyChanged(() => this.TravelEndTime);

					this.RaisePropertyChanged(() => this.ServiceStartDate);
					this.RaisePropertyChanged(() => this.ServiceStartTime);
					this.RaisePropertyChanged(() => this.ServiceEndDate);
				}

				this.RaisePropertyChanged(() => this.TravelEndDate);
			}
		}

		public DateTime? TravelEndTime
		{
			get
			{
				return this.Confirmation.TravelEndTime;
			}

			set
			{
				if (Nullable.Equals(this.TravelEndTime, value))
				{
					return;
				}

				if (value.HasValue)
				{
					this.Confirmation.TravelEndTime = this.Confirmation.TravelEndTime.SetTimePart(value.Value);

					this.RaisePropertyChanged(() => this.TravelStartTime);
					this.RaisePropertyChanged(() => this.TravelEndDate);
					this.RaisePropertyChanged(() => this.TravelStartDate);

					this.RaisePropertyChanged(() => this.ServiceStartDate);
					this.RaisePropertyChanged(() => this.ServiceStartTime);					
					this.RaisePropertyChanged(() => this.ServiceEndDate);
				}

				this.RaisePropertyChanged(() => this.TravelEndTime);
			}
		}

		public DateTime? ServiceStartDate
		{
			get
			{
				return this.Confirmation.ServiceStartDate;
			}

			set
			{
				if (Nullable.Equals(this.ServiceStartDate, value))
				{
					return;
				}

				if (value.HasValue)
				{
					// Only the date part of the service start changes; the time of day is kept as
					// SetDatePart returns it.
					this.Confirmation.ServiceStartDate = this.Confirmation.ServiceStartDate.SetDatePart(value.Value);
					this.RaisePropertyChanged(() => this.TravelStartTime);
					this.RaisePropertyChanged(() => this.TravelEndDate);
					this.RaisePropertyChanged(() => this.TravelEndTime);
					this.RaisePropertyChanged(() => this.TravelStartDate);
					this.RaisePropertyChanged(() => this.ServiceStartTime);

					// An existing service end is moved onto the same date, so start and end stay
					// on one day.
					if (this.ServiceEndDate != null)
					{
						this.Confirmation.ServiceEndDate = this.Confirmation.ServiceEndDate.SetDatePart(value.Value);
					}

					this.RaisePropertyChanged(() => this.ServiceEndDate);

					// Update the duration
					if (this.Confirmation.ServiceEndDate != null)
					{
						// Duration is the end minus the start, passed through RoundUpNearestTime,
						// then stored in hours; it is recomputed only when a service end exists.
						this.Confirmation.Duration = TimeSpan.FromHours(
							(this.Confirmation.ServiceEndDate.Value - this.Confirmation.ServiceStartDate).RoundUpNearestTime().TotalHours);
						this.RaisePropertyChanged(() => this.Duration);
					}
				}

				this.RaisePropertyChanged(() => this.ServiceStartDate);
			}
		}

		public DateTime? ServiceStartTime
		{
			get
			{
				return this.Confirmation.ServiceStartDate;
			}

			set
			{
				if (Nullable.Equals(this.ServiceStartTime, value))
				{
					return;
				}

				if (value.HasValue)
				{
					// Changing only the start time keeps the end where it is, so the duration
					// below shrinks or grows by the same shift before rounding.
					this.Confirmation.ServiceStartDate = this.Confirmation.ServiceStartDate.SetTimePart(value.Value);
					this.RaisePropertyChanged(() => this.TravelStartDate);
					this.RaisePropertyChanged(() => this.TravelStartTime);
					this.RaisePropertyChanged(() => this.TravelEndDate);
					this.RaisePropertyChanged(() => this.TravelEndTime);
					this.RaisePropertyChanged(() => this.ServiceStartDate);
					this.RaisePropertyChanged(() => this.ServiceEndDate);

					// Update the duration
					if (this.Confirmation.ServiceEndDate != null)
					{
						this.Confirmation.Duration = TimeSpan.FromHours(
							(this.Confirmation.ServiceEndDate.Value - this.Confirmation.ServiceStartDate).RoundUpNearestTime().TotalHours);
						this.RaisePropertyChanged(() => this.Duration);
					}
				}

				this.RaisePropertyChanged(() => this.ServiceStartTime);
			}
		}

		/// <summary>
		/// Read-only here; it changes only through the ServiceStartDate setter or the confirmation
		/// itself.
		/// </summary>
		public DateTime? ServiceEndDate => this.Confirmation.ServiceEndDate;

		/// <summary>
		/// Exposed as fractional hours, for example 1.5 for a duration of 90 minutes.
		/// </summary>
		public double Duration => this.Confirmation.Duration.TotalHours;

		public bool HeavyDutyTestTruck
		{
			get
			{
				return this.Confirmation.HeavyDutyTestTruck;
			}

			set
			{
				if (object.Equals(this.HeavyDutyTestTruck, value))
				{
					return;
				}

				this.Confirmation.HeavyDutyTestTruck = value;
				// Turning the truck off clears its id, so no stale id is kept for an unused truck.
				if (!this.Confirmation.HeavyDutyTestTruck)
				{
					this.Confirmation.HeavyDutyTestTruckId = string.Empty;
				}
				// Raised even when the flag is set to true, because the id binding may depend on
				// the flag.
				this.RaisePropertyChanged(() => this.HeavyDutyTestTruckId);
				this.RaisePropertyChanged(() => this.HeavyDutyTestTruck);
			}
		}

		public string HeavyDutyTestTruckId
		{
			get
			{
				return this.Confirmation.HeavyDutyTestTruckId;
			}

			set
			{
				if (string.Equals(this.HeavyDutyTestTruckId, value, StringComparison.Ordinal))
				{
					return;
				}

				this.Confirmation.HeavyDutyTestTruckId = value;
				this.RaisePropertyChanged(() => this.HeavyDutyTestTruckId);
			}
		}

		/// <summary>
		/// The step is valid only when the base wizard rules and the contact's own validation both
		/// pass.
		/// </summary>
		public override bool IsValid => base.IsValid && this.ContactViewModel.IsValid;

		public void RefreshContactFunctionsValidation()
		{
			// Raised after contact functions change so bindings on the function list and on
			// IsValid re-evaluate.
			this.RaisePropertyChanged(() => this.ContactViewModel.ContactFunctionsVM);
			this.RaisePropertyChanged(() => this.IsValid);
		}

		private void SuggestShipToChanges()
		{
			// Reloads customer data first, so the flyout opens on the current server state rather
			// than on earlier unsaved edits.
			this.UpdateCustomerviewModel();
			this.IsShipToCustomerFlayoutVisible = true;
		}

		private void ShowEditContact(bool replaceContact)
		{
			// The flag is stored before the fields are filled because SaveContactInformation reads
			// it back later through the IsContactEdited subscription.
			this.EditContactViewModel.IsReplacingContact = replaceContact;
			if (this.EditContactViewModel.IsReplacingContact)
			{
				this.EditContactViewModel.ClearFields();
			}
			else
			{
				this.EditContactViewModel.ContactTitle = this.ContactViewModel.ContactTitle;
				this.EditContactViewModel.ContactFirstName = this.ContactViewModel.ContactFirstName;
				this.EditContactViewModel.ContactLastName = this.ContactViewModel.ContactLastName;
				this.EditContactViewModel.ContactEmail = this.ContactViewModel.ContactEmail;
				this.EditContactViewModel.ContactPhone = this.ContactViewModel.ContactPhone;
				this.EditContactViewModel.ContactJobTitle = this.ContactViewModel.ContactJobTitle;

				// Checked state is copied by function code, because the two view models hold
				// separate function item lists.
				var checkedContactFunctions = this.ContactViewModel.ContactFunctionsVM.Where(x => x.IsChecked).ToList();

				foreach (var contactFuncVM in this.EditContactViewModel.ContactFunctionsVM)
				{
					contactFuncVM.IsChecked = checkedContactFunctions.FirstOrDefault(g => g.Code == contactFuncVM.Code) != null;
				}

				// A language with a null Key is treated as no language.
				if (this.ContactViewModel.ContactLanguage?.Key != null)
				{
					this.EditContactViewModel.ContactLanguage = this.ContactViewModel.ContactLanguage;
				}
				else
				{
					this.EditContactViewModel.ContactLanguage = null;
				}

				// Gender is resolved from the shared reference list by code, so the edit form gets
				// one of its own selectable items.
				this.EditContactViewModel.ContactGender = DSMUtilities.ReferenceData.Instance.Genders.FirstOrDefault(
					x => x.Code == this.ContactViewModel.ContactGender?.Code);
			}

			// Opens the flyout; nothing is saved here, that happens when the edit model reports
			// IsContactEdited.
			this.EditContactViewModel.IsContactEditFormVisible = true;
		}

		/// <summary>
		/// Re-raises the service start so the date and time controls pick up the values after the
		/// view is loaded.
		/// </summary>
		protected override void OnViewLoaded()
		{
			this.RaisePropertyChanged(() => this.ServiceStartDate);
			this.RaisePropertyChanged(() => this.ServiceStartTime);
		}

		public ICommand EditCustomer { get; }

		public ShipToContactViewModel CustomerViewModel
		{
			get
			{
				return this._customerModel;
			}

			set
			{
				if (this._customerModel == value)
				{
					return;
				}

				// The ship-to commands act on the current customer view model, so their bindings
				// are refreshed when it is replaced.
				this._customerModel = value;
				this.RaisePropertyChanged(() => this.EditShipToContactCommand);
				this.RaisePropertyChanged(() => this.SaveShipToContactCommand);
				this.RaisePropertyChanged(() => this.CancelShipToContactCommand);
				this.RaisePropertyChanged(() => this.CustomerViewModel);
			}
		}

		public bool IsShipToCustomerFlayoutVisible
		{
			get
			{
				return this._isShipToCustomerFlayoutVisible;
			}

			set
			{
				if (object.Equals(this._isShipToCustomerFlayoutVisible, value))
				{
					return;
				}

				this._isShipToCustomerFlayoutVisible = value;
				// Raised by name rather than by expression, unlike the other properties.
				this.RaisePropertyChanged("IsShipToCustomerFlayoutVisible");
			}
		}

		public ICommand SaveShipToContactCommand
		{
			get
			{
				return this._saveShipToContactCommand ?? (this._saveShipToContactCommand = new RelayCommand(() =>
				{
					// Only in-territory customers are saved through the customer model's own save
					// command; out-of-territory edits stay on the confirmation, filled in by
					// SetShipToCustomerFieldsFromCustomer.
					if (!this.Confirmation.IsOutOfTerritory)
					{
						this.CustomerViewModel.SaveCommand.Execute(null);
					}

					this.Confirmation.IsChanged = true;
					// Reloads after saving so the ship-to data and view model reflect the result,
					// including any proposed change now pending.
					this.UpdateCustomerviewModel();

					this.Confirmation.ShipToCustomer.Updated = true;
					this.IsShipToCustomerFlayoutVisible = false;
					this.RaisePropertyChanged(() => this.IsShipToCustomerValid);
				},() => ((BaseViewModel)this.CustomerViewModel)?.IsValid == true));
			}
		}

		public ICommand CancelShipToContactCommand
		{
			get
			{
				return this._cancelShipToContactCommand ?? (this._cancelShipToContactCommand = new RelayCommand(() =>
				{
					// Cancel discards edits by rebuilding the customer view model from the service
					// data.
					this.UpdateCustomerviewModel();
					this.IsShipToCustomerFlayoutVisible = false;
				}));
			}
		}

		public bool IsShipToCustomerValid
		{
			get
			{
				// Requires Address1, Name and City to be non-empty and Name to be at most 40
				// characters; a 41-character name fails, and a missing confirmation or ship-to
				// also fails because null is never less than or equal to 40.
				return !string.IsNullOrEmpty(this.Confirmation?.ShipToCustomer?.Address1) && !string.IsNullOrEmpty(this.Confirmation?.ShipToCustomer?.Name)
								&& !string.IsNullOrEmpty(this.Confirmation?.ShipToCustomer?.City) && this.Confirmation?.ShipToCustomer?.Name?.Length <= 40;
			}
		}

		private void UpdateCustomerviewModel()
		{
			try
			{
				var customerDetails = this.Confirmation.ShipToCustomer;
				var proxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<ICustomerProcess>();
				// The ship-to customer is looked up by its location number through the customer
				// service proxy.
				var customer = proxy.Call(p => p.GetCustomerByLocationNumber(customerDetails.CustomerLocationNumber));

				if (customer != null)
				{
					var proposedCustomerProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IProposedCustomerChangeProcess>();
					var proposedCustomerChange =
						proposedCustomerProxy.Call(p => p.GetProposedCustomerChangeByCustomer(customer.EntityId));
					// When the customer exists, any pending proposed change is merged into the
					// details, and the confirmation's ship-to is replaced with that result.
					customerDetails = ((DSMBusinessEntities.Customer)customer).ToCustomerDetails(proposedCustomerChange);
					this.Confirmation.ShipToCustomer = customerDetails;
				}

				if (!this.Confirmation.IsOutOfTerritory)
				{
					// When the lookup returned null, this dereference throws and the catch below
					// logs it, leaving the previous CustomerViewModel in place.
					this.CustomerViewModel = new ShipToContactViewModel(customer.CustomerLocationNumber);
				}
				else
				{
					// Out-of-territory customers are edited from the confirmation's own details
					// rather than loaded by location number.
					this.CustomerViewModel = new ShipToContactViewModel
					{
						CustomerLocationNumber = customerDetails.CustomerLocationNumber,
						Name = customerDetails.Name,
						Name2 = customerDetails.Name2,
						Name3 = customerDetails.Name3,
						Name4 = customerDetails.Name4,
						Address1 = customerDetails.Address1,
						Address2 = customerDetails.Address2,
						Address3 = customerDetails.Address3,
						Address4 = customerDetails.Address4,
						Address5 = customerDetails.Address5,
						City = customerDetails.City,
						PostalCode = customerDetails.PostalCode
					};

					// Country and state are matched case-insensitively by code; the state must
					// also belong to the same country, so equal state codes in different countries
					// are not mixed up.
					this.CustomerViewModel.Country =
						DSMUtilities.ReferenceData.Instance.Countries.FirstOrDefault(
							x => x.Code.Equals(customerDetails.Country, StringComparison.OrdinalIgnoreCase));
					this.CustomerViewModel.StateProvince =
						DSMUtilities.ReferenceData.Instance.StateProvinces.FirstOrDefault(
							x => x.Code.Equals(customerDetails.StateProvince, StringComparison.OrdinalIgnoreCase) &&
									x.Country.Code.Equals(customerDetails.Country, StringComparison.OrdinalIgnoreCase));

					// Each IsBusy change copies the customer model's fields back into the
					// confirmation; the handler is attached to every new model this method
					// creates.
					this.CustomerViewModel.PropertyChanged += (sender, e) =>
						{
							if (e.PropertyName == "IsBusy")
							{
								this.SetShipToCustomerFieldsFromCustomer();
							}
						};
				}
			}
			catch (Exception ex)
			{
				// Errors are logged and swallowed, so a failed lookup leaves the step usable with
				// whatever ship-to data it already had.
				Logger.Error("Error when calling UpdateCustomerviewModel()", ex);
			}
		}

		private void SetShipToCustomerFieldsFromCustomer()
		{
			// For each field a proposed value, when present, wins over the current one.
			this.Confirmation.ShipToCustomer.Name = this.CustomerViewModel.NameProposed ?? this.CustomerViewModel.Name;
			this.Confirmation.ShipToCustomer.Name2 = this.CustomerViewModel.Name2Proposed ?? this.CustomerViewModel.Name2;
			this.Confirmation.ShipToCustomer.Name3 = this.CustomerViewModel.Name3Proposed ?? this.CustomerViewModel.Name3;
			this.Confirmation.ShipToCustomer.Name4 = this.CustomerViewModel.Name4Proposed ?? this.CustomerViewModel.Name4;
			this.Confirmation.ShipToCustomer.Address1 = this.CustomerViewModel.AddressProposed ?? this.CustomerViewModel.Address1;
			this.Confirmation.ShipToCustomer.Address2 = this.CustomerViewModel.Address2Proposed ?? this.CustomerViewModel.Address2;
			this.Confirmation.ShipToCustomer.Address3 = this.CustomerViewModel.Address3Proposed ?? this.CustomerViewModel.Address3;
			this.Confirmation.ShipToCustomer.Address4 = this.CustomerViewModel.Address4Proposed ?? this.CustomerViewModel.Address4;
			this.Confirmation.ShipToCustomer.Address5 = this.CustomerViewModel.Address5Proposed ?? this.CustomerViewModel.Address5;
			this.Confirmation.ShipToCustomer.City = this.CustomerViewModel.CityProposed ?? this.CustomerViewModel.City;
			this.Confirmation.ShipToCustomer.Country = this.CustomerViewModel.CountryProposed?.Code ?? this.CustomerViewModel.Country?.Code;
			this.Confirmation.ShipToCustomer.StateProvince = this.CustomerViewModel.StateProvinceProposed?.Code ?? this.CustomerViewModel.StateProvince?.Code;
			this.Confirmation.ShipToCustomer.PostalCode = this.CustomerViewModel.PostalCodeProposed ?? this.CustomerViewModel.PostalCode;
			// Ship-to validity depends on the fields just written, so it is re-evaluated here.
			this.RaisePropertyChanged(() => this.IsShipToCustomerValid);
		}

		public void SaveContactInformation(bool contactReplaced)
		{
			this.ContactViewModel.ContactTitle = this.EditContactViewModel.ContactTitle;
			// A cleared title is stored as an empty code, not null.
			this.Confirmation.ContactHonorificTitle = this.EditContactViewModel.ContactTitle != null
															? this.EditContactViewModel.ContactTitle.ContactTitleCode
															: string.Empty;

			// Each chained assignment sets the displayed contact and the confirmation to the same
			// value from the edit form.
			this.Confirmation.ContactFirstName = this.ContactViewModel.ContactFirstName = this.EditContactViewModel.ContactFirstName;
			this.Confirmation.ContactLastName = this.ContactViewModel.ContactLastName = this.EditContactViewModel.ContactLastName;
			this.Confirmation.ContactEmail = this.ContactViewModel.ContactEmail = this.EditContactViewModel.ContactEmail;
			this.Confirmation.ContactTitle = this.ContactViewModel.ContactJobTitle = this.EditContactViewModel.ContactJobTitle;
			this.Confirmation.ContactPhone = this.ContactViewModel.ContactPhone = this.EditContactViewModel.ContactPhone;

			var selected = this.EditContactViewModel.ContactFunctionsVM.Where(x => x.IsChecked).ToList();

			// Checkboxes are matched by code against the edit form's checked items, then the
			// confirmation's function list is rebuilt from them so both agree.
			this.ContactViewModel.ContactFunctionsVM.ToList().ForEach(x => x.IsChecked = selected.FirstOrDefault(g => g.Code == x.Code) != null);

			this.Confirmation.ContactFunctions = this.ContactViewModel.ContactFunctionsVM.Where(x => x.IsChecked).Select(x => x.Code).ToList();

			this.ContactViewModel.ContactLanguage = this.EditContactViewModel.ContactLanguage;
			// A cleared language is stored as an empty key.
			this.Confirmation.ContactLanguage = this.EditContactViewModel.ContactLanguage != null
													? this.EditContactViewModel.ContactLanguage.Value.Key
													: string.Empty;

			// A null gender from the form leaves the previous gender on both the contact and the
			// confirmation.
			if (this.EditContactViewModel.ContactGender != null)
			{
				this.ContactViewModel.ContactGender = this.EditContactViewModel.ContactGender;
				this.Confirmation.ContactGender = this.EditContactViewModel.ContactGender.Code;
			}

			// A replacement is a different person, so the stored contact and work address ids are
			// cleared.
			if (contactReplaced)
			{
				this.Confirmation.ContactId = string.Empty;
				this.Confirmation.WorkAddressId = string.Empty;
			}

			// Validation is refreshed before ContactUpdated is set, once the new functions are in
			// place.
			this.RefreshContactFunctionsValidation();
			this.Confirmation.ContactUpdated = true;
		}
	}
}
