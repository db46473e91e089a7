/*
 * Lists devices from the device service cache through a DynamicData pipeline that sorts by the
 * chosen grid column, pages by PageParameters and binds the current page on the dispatcher. Filter
 * edits are throttled and then sent to the service, which refills the cache; the pipeline then
 * pushes the new rows to the view. A double-click reloads the selected device, opens the edit
 * dialog and, after a save, updates the cache and narrows the filter to that serial number. The
 * subscriptions are collected in Disposables.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Castle.Core.Logging;
using BELDAVIK.Core.Extensions;
using BELDAVIK.Core.MVVM;
using BELDAVIK.Devices.Dto;
using BELDAVIK.Devices.Features.Edit;
using BELDAVIK.Devices.Features.Model;
using BELDAVIK.Devices.Service;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Helper;
using BELDAVIK.WPF.MVVM;
using DSMUtilities;
using DSMUtilities.Localization;
using DynamicData;
using DynamicData.Binding;
using DynamicData.Operators;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.WPF.Core;
using Microsoft.Practices.ServiceLocation;
using Mapper = AutoMapper.Mapper;

namespace BELDAVIK.Devices.Features.List
{
	public class DeviceSelectionViewModel : ViewModel
	{
		private readonly IDeviceService _deviceService;
		/// <summary>
		/// Filled by the Bind stage of the pipeline with the sorted, paged devices of the current
		/// page.
		/// </summary>
		private readonly ReadOnlyObservableCollection<IDevice> _dbDevices;
		private readonly IObservable<IChangeSet<IDevice, long>> _devicesChanged;
		private readonly ILogger _logger = ServiceLocator.Current.GetInstance<ILogger>();
		private bool _showPaging;
		private bool _showActionMenu;
		private DeviceActionViewModel? _actions;
		private DeviceModel? _selectedDevice;
		private DataGridColumn? _sortedColumn;
		private IList<ModelTypeModel>? _modelTypes;

		public bool DeviceDoubleClickEnabled { get; } = true;

		public DeviceFilter Filter { get; } = new DeviceFilter();

		/// <summary>
		/// Starts at page 1 with 50 rows, which matches the StartWith seed of the page request
		/// stream.
		/// </summary>
		public PageParameterData PageParameters { get; } = new PageParameterData(1, 50);

		public DeviceSelectionViewModel(bool showActionMenu = false)
		{
			this.IsBusy = true;
			this._deviceService = ServiceLocator.Current.GetInstance<IDeviceService>();
			// Starts the first load with the default filter. It is not awaited here; the pipeline
			// clears IsBusy when changes arrive.
			_deviceService.FilterDevices(this.Filter);

			SetModelTypes();

			// WhenValueChanged also emits the current value, so Actions starts as null and follows
			// every later change of ShowActionMenu.
			IDisposable? showPagingAndActionsSubscription =
				this.WhenValueChanged(x => x.ShowActionMenu)
					.Subscribe(b => this.Actions = b ? new DeviceActionViewModel(this) : null);

			// Throttle collapses rapid filter edits into one call 500 ms after the last one.
			// Typing three characters quickly therefore causes a single FilterDevices call with
			// the final filter. Failures are logged, and IsBusy is reset in every case.
			IDisposable? subscription = Filter.WhenAnyPropertyChanged().Throttle(TimeSpan.FromMilliseconds(500)).Subscribe(async deviceFilter =>
			{
				this.IsBusy = true;
				try
				{
					await _deviceService.FilterDevices(deviceFilter);
				}
				catch (Exception e)
				{
					this._logger.Error("Problem when filtering devices in DSM device tab", e);
				}
				finally
				{
					this.IsBusy = false;
				}
			});

			// Skips the initial null column and turns each column into a comparer built from its
			// direction and sort member path.
			IObservable<DataGridSortComparer<IDevice>>? valueChanged = this.WhenValueChanged(x => x.SortedColumn)
														.Where(x => x != null)
														.Select(value => new DataGridSortComparer<IDevice>(value!.SortDirection, value.SortMemberPath));
			IObservable<int> pageChanged = this.PageParameters.WhenValueChanged(p => p.CurrentPage);
			IObservable<int> pageSizeChanged = this.PageParameters.WhenValueChanged(p => p.PageSize);

			// CombineLatest waits until both page and size have emitted. DistinctUntilChanged
			// drops repeated requests, and Sample forwards at most the latest request every 200
			// ms.
			IObservable<PageRequest> requestChanged = pageChanged.CombineLatest(pageSizeChanged, (page, size) => new PageRequest(page, size))
														.StartWith(new PageRequest(1, 50))
														.DistinctUntilChanged()
														.Sample(TimeSpan.FromMilliseconds(200));

			// Catch sits before Sort and Page, so a source error reconnects through ExHandler
			// while the sort, paging and binding stages stay in place. ObserveOnDispatcher moves
			// the page update and the collection binding onto the UI thread.
			this._devicesChanged = _deviceService.All.Connect()
					.Do(_ => { this.IsBusy = true; })
					.Catch<IChangeSet<IDevice, long>, Exception>(this.ExHandler)
					.Sort(valueChanged, SortOptimisations.ComparesImmutableValuesOnly, -1)
					.Page(requestChanged)
					.ObserveOnDispatcher()
					.Do(changes => PageParameters.Update(changes.Response))
					.Bind(out _dbDevices)
					.Do(_ =>
					{
						// Devices is computed, so the view re-reads it only after this
						// notification.
						OnPropertyChanged(nameof(this.Devices));

						this.IsBusy = false;
					})
					.DisposeMany();
			// Nothing in the pipeline runs until this subscription is made.
			IDisposable? disposable = this._devicesChanged.Subscribe();

			// Set after the subscriptions exist, so the ShowActionMenu subscription creates
			// Actions when the value is true.
			ShowActionMenu = showActionMenu;
			ShowPaging = true;

			this.Disposables.AddRange(new[] { disposable, showPagingAndActionsSubscription, subscription });

			DeviceDoubleClick = new Command(
				() =>
				{
					try
					{
						// Reloads the device from the server by its id before editing. Any
						// failure, including a null selection, goes to the catch below and is
						// logged.
						SelectedDevice = Proxy.Current.Factory.CreateProxy<IDeviceProcess>().Call(g => Mapper.Map<DeviceModel>(g.GetDevice(new Identifier<IDevice>(SelectedDevice.EntityId.Id))));
						DeviceViewModel editViewModel = new DeviceViewModel(SelectedDevice);
						WPFWindowManager.Instance.ShowDialogWindow(DevicesViewList.EditDevice, editViewModel);
						if (editViewModel.Saved)
						{
							this._deviceService.AddOrUpdateDeviceToCache(editViewModel.SavedDevice);
							// Changing the serial number raises a filter change, which runs the
							// throttled refilter and narrows the list to the saved device.
							this.Filter.SerialNumber = editViewModel.SavedDevice.DisplayedSerialNumber;
						}
						editViewModel.Dispose();
					}
					catch (Exception ex)
					{
						_logger.Error("Error editing a device", ex);
					}
				});

			ColumnSort = new DelegateCommand<DataGridSortingEventArgs>(args =>
			{
				SortedColumn = args.Column;
				// The setter ignores the same column object, so this explicit notification lets
				// the sort stream re-emit when a column is clicked again with a new direction.
				OnPropertyChanged(nameof(SortedColumn));
			});

			// Seeds an ascending sort by customer location number after the pipeline is
			// subscribed, so the Sort stage receives it.
			SortedColumn = new DataGridTextColumn { SortDirection = ListSortDirection.Ascending, SortMemberPath = nameof(IDevice.DisplayedCustomerLocationNumber) };
		}

		/// <summary>
		/// Reconnects to the device source so that the existing sort, paging and binding stages
		/// keep receiving changes.
		/// </summary>
		private IObservable<IChangeSet<IDevice, long>> ExHandler(Exception e)
		{
			this._logger.Error("Error on filtering/paging devices. Resuming observable.", e);

			// Catch attaches this handler again, so every later error also reconnects instead of
			// ending the stream.
			return _deviceService.All.Connect()
					.Do(_ => { this.IsBusy = true; })
					.Catch<IChangeSet<IDevice, long>, Exception>(this.ExHandler);
		}

		public virtual ICommand DeviceDoubleClick { get; }

		public ICommand ColumnSort { get; }

		public void RefreshDevices()
		{
			// Runs the current filter right away, without the throttle.
			_deviceService.FilterDevices(this.Filter);
		}

		public bool IsSap => Utilities.GetUserInformation().IsSap;

		public bool ShowPaging
		{
			get => _showPaging;
			set
			{
				if (Equals(_showPaging, value)) return;
				_showPaging = value;
				OnPropertyChanged(nameof(ShowPaging));
			}
		}

		public bool ShowActionMenu
		{
			get => _showActionMenu;
			set
			{
				if (Equals(_showActionMenu, value)) return;
				_showActionMenu = value;
				OnPropertyChanged(nameof(ShowActionMenu));
			}
		}

		public DeviceActionViewModel? Actions
		{
			get => _actions;
			set
			{
				if (ReferenceEquals(_actions, value)) return;
				_actions = value;
				OnPropertyChanged(nameof(Actions));
			}
		}

		public DeviceModel? SelectedDevice
		{
			get => _selectedDevice;
			set
			{
				if (ReferenceEquals(_selectedDevice, value)) return;
				_selectedDevice = value;
				OnPropertyChanged(nameof(SelectedDevice));
			}
		}

		/// <summary>
		/// Builds a new mapped collection on each read from the rows bound for the current page.
		/// </summary>
		public ObservableCollection<DeviceModel> Devices => this._dbDevices.Select(model => Mapper.Map<DeviceModel>(model)).ToObservableCollection();

		public DataGridColumn? SortedColumn
		{
			get => _sortedColumn;
			set
			{
				if (ReferenceEquals(_sortedColumn, value)) return;
				_sortedColumn = value;
				OnPropertyChanged(nameof(SortedColumn));
			}
		}

		public IList<ModelTypeModel>? ModelTypes
		{
			get => _modelTypes;
			private set
			{
				if (ReferenceEquals(_modelTypes, value)) return;
				_modelTypes = value;
				OnPropertyChanged(nameof(ModelTypes));
			}
		}

		public void RefreshLocalization()
		{
			SetModelTypes();
			// Clearing the value first makes the second assignment differ from the current one
			// whenever a localized name is found, so the display refreshes. The lookup yields null
			// when no model type matches.
			this.Filter.ModelTypeLocalizedName = "";
			this.Filter.ModelTypeLocalizedName = this.ModelTypes?.FirstOrDefault(x => x.Name == this.Filter?.ModelType?.Name)?.LocalizedName;
		}

		private void SetModelTypes()
		{
			// Uses the description for the current language code and falls back to the "ENU"
			// description; with neither, LocalizedName is null. SingleOrDefault throws if one
			// model type has two localizations with the same code.
			this.ModelTypes = DSMUtilities.ReferenceData.Instance.ModelTypes
				.Select(modelType =>
					new ModelTypeModel
					{
						Name = modelType.Name,
						LocalizedName = modelType.Localizations.SingleOrDefault(localization => localization.Language.ThreeLetterLanguageCode.Equals(TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code))?.Description ?? modelType.Localizations.SingleOrDefault(localization => localization.Language.ThreeLetterLanguageCode.Equals("ENU"))?.Description,
					})
				.ToList();
		}
	}
}
