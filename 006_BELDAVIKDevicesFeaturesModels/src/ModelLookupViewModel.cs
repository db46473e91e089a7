/*
 * Drives a dialog for picking or typing a manufacturer and a model of one model type, and builds
 * the chosen model when Select runs. Typed names are throttled by 500 ms, and each change asks the
 * service to reload its manufacturer and model lists. The reloaded lists flow back through
 * DynamicData pipelines into two sorted collections bound on the dispatcher. After each reload or
 * collection change, the selections are matched again to the typed names, and picking a
 * manufacturer copies its name into the text.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using BELDAVIK.Core.Extensions;
using BELDAVIK.Core.MVVM;
using BELDAVIK.Devices.Service;
using BELDAVIK.WPF.Core;
using DynamicData;
using DynamicData.Binding;
using DynamicData.Operators;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using Microsoft.Practices.ServiceLocation;
using DSMUtilities.Localization;
using Manufacturer = VALTEMEX.Client.BELDAVIK.Business.Entities.Manufacturer;

namespace BELDAVIK.Devices.Features.Models
{
    public class ModelLookupViewModel : ViewModel
    {
        /// <summary>
        /// Manufacturers that pass the current name-prefix filter and are not rejected, sorted by
        /// status and then name; filled by Bind in the constructor.
        /// </summary>
        private readonly ReadOnlyObservableCollection<IManufacturer> _manufs;

        /// <summary>
        /// Models that are not rejected, sorted by status and then name; this list is not narrowed
        /// by the typed model name here.
        /// </summary>
        private readonly ReadOnlyObservableCollection<IModel> _models;

        private readonly ILogger _logger = ServiceLocator.Current.GetInstance<ILogger>();

        public ModelLookupViewModel(IModelService modelService, long modelTypeId,
            string manuf = null, string model = null)
        {
            Title = TranslationSupport.GetText("DEVICE_MODEL_LOOKUP_TITLE");
            // These defaults apply only to null; an empty string passed in is kept as given.
            ManufacturerName = manuf ?? "Contoso Instruments";
            ModelName = model ?? "";

            // This pipeline has no subscription of its own. It runs, and triggers the service
            // refresh, only through the Filter in manufacturersSubscription, so every throttled name change both swaps
            // the filter and reloads the lists.
            IObservable<Func<IManufacturer, bool>> manufFilter = this
                .WhenValueChanged(m => m.ManufacturerName)
                .Throttle(TimeSpan.FromMilliseconds(500))
                .ObserveOnDispatcher()
                .Select(FilterManuf)
                .Do(
                    async b =>
                        await
                            RefreshLists(modelService, modelTypeId));
            // Passing false skips the initial value, so only later edits to ModelName trigger a
            // reload; model edits never change the manufacturer filter.
            IDisposable subOner = this.WhenValueChanged(m => m.ModelName, false)
                    .Throttle(TimeSpan.FromMilliseconds(500)).ObserveOnDispatcher().Subscribe(async s=>await RefreshLists(modelService, modelTypeId));

            // The guard skips the write-back when the typed name already matches the selection,
            // ignoring case and outer spaces, so the user's text is not replaced by differently
            // cased text.
            IDisposable manufacturerSelectionSubscription =
                this.WhenValueChanged(m => m.SelectedManufacturer, false)
                    .Where(m => m != null && !string.Equals(ManufacturerName?.Trim(), m.Name?.Trim(), StringComparison.OrdinalIgnoreCase))
                    .Subscribe(s => ManufacturerName = s.Name);

            // Each value from manufFilter makes Filter test every manufacturer again; this
            // subscription is also what activates manufFilter and its reload side effect.
            IDisposable manufacturersSubscription = modelService.AllManufacturers.Connect()
                .Filter(manufFilter)
                .Sort(SortExpressionComparer<IManufacturer>.Ascending(t => t.Status).ThenByAscending(t => t.Name),
                    SortOptimisations.ComparesImmutableValuesOnly)
                .ObserveOnDispatcher()
                .Bind(out _manufs)
                .DisposeMany()
                .Subscribe(b =>
                {
                    UpdateManufacturerModelSelection();
                });

            IDisposable modelsSubscription =
                modelService.AllModels.Connect()
                    .Sort(SortExpressionComparer<IModel>.Ascending(t => t.Status).ThenByAscending(t => t.Name),
                        SortOptimisations.ComparesImmutableValuesOnly)
                    .ObserveOnDispatcher()
                    .Filter(g => g.Status != Status.Rejected)
                    .Bind(out _models)
                    .DisposeMany()
                    .Subscribe(b =>
                    {
                        UpdateManufacturerModelSelection();
                    });



            // Select takes the selected manufacturer, else a service lookup by the typed name,
            // else a new Current manufacturer with the name trimmed. The model comes from the
            // selection, else an exact, case-sensitive name match in _models, else a new Current
            // model. It attaches the manufacturer and closes the window. The command is enabled
            // only when the manufacturer and the model each have a selection or a non-empty name.
            Select = new
                BELDAVIK.WPF.MVVM.Command(() =>
                {
                    var man = SelectedManufacturer ?? modelService.GetManufacturerByName(ManufacturerName) ??
                              new Manufacturer
                              {
                                  Name = ManufacturerName?.Trim(),
                                  Status = Status.Current

                              };
                    SavedModel = SelectedModel
                                 ?? _models.FirstOrDefault(x => x.Name == ModelName)
                                 ?? new VALTEMEX.Client.BELDAVIK.Business.Entities.Model
                                 {
                                     Name = ModelName?.Trim(),
                                     SAPDefined = false,
                                     Status = Status.Current
                                 };
                    SavedModel.Manufacturer = man;
                    WPFWindowManager.Instance.CloseWindow(this);
                }, () => (SelectedManufacturer != null || !string.IsNullOrEmpty(ManufacturerName))
                         && (SelectedModel != null || !string.IsNullOrEmpty(ModelName)));

            // Cancel closes the window without setting SavedModel, so SavedModel keeps its earlier
            // value.
            Cancel = new BELDAVIK.WPF.MVVM.Command(() => WPFWindowManager.Instance.CloseWindow(this));
            // manufFilter has no handle of its own and ends when manufacturersSubscription is
            // disposed.
            Disposables.AddRange(new[] { subOner, manufacturersSubscription, modelsSubscription, manufacturerSelectionSubscription });

        }

        /// <summary>
        /// Exceptions are logged here rather than rethrown, because the callers are async lambdas
        /// that have no caller to receive them. IsBusy is cleared in finally, so it resets after
        /// success or failure.
        /// </summary>
        private async Task RefreshLists(IModelService modelService, long modelTypeId)
        {
            IsBusy = true;
            try
            {
                // The names are read when this call runs, untrimmed, and not taken from the change
                // that triggered it.
                await modelService.RefreshModels(modelTypeId, ManufacturerName, ModelName);
                UpdateManufacturerModelSelection();
            }
            catch (Exception ex)
            {
                _logger.Error("Error occurred while reloading manufacturers and/or models", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Trimmed names are compared case-insensitively with the bound items, so a typed "  acme"
        /// selects a manufacturer named "ACME". When nothing matches, the selection becomes null.
        /// </summary>
        private void UpdateManufacturerModelSelection()
        {
            var _manufacturerName = ManufacturerName?.Trim();
            var _modelName = ModelName?.Trim();
            SelectedManufacturer = _manufs.FirstOrDefault(m => string.Equals(m.Name, _manufacturerName, StringComparison.OrdinalIgnoreCase));
            SelectedModel = _models.FirstOrDefault(m => string.Equals(m.Name, _modelName, StringComparison.OrdinalIgnoreCase));
        }
        

        public ICommand Select { get; }

        public ICommand Cancel { get; }

        public ReadOnlyObservableCollection<IModel> Models => _models;

        public ReadOnlyObservableCollection<IManufacturer> Manufacturers => _manufs;

        private IModel _selectedModel;

        public IModel SelectedModel
        {
            get { return _selectedModel; }
            set
            {
                if (_selectedModel == value) return;
                _selectedModel = value;
                OnPropertyChanged();
            }
        }

        private IManufacturer _selectedManufacturer;

        public IManufacturer SelectedManufacturer
        {
            get { return _selectedManufacturer; }
            set
            {
                if (_selectedManufacturer == value) return;
                _selectedManufacturer = value;
                OnPropertyChanged();
            }
        }

        private IModel _savedModel;
        public IModel SavedModel
        {
            get { return _savedModel; }
            set
            {
                if (_savedModel == value) return;
                _savedModel = value;
                OnPropertyChanged();
            }
        }

        private string _manufacturerName;

        public string ManufacturerName
        {
            get { return _manufacturerName; }
            set
            {
                // string.Equals here compares ordinally and with case, so an edit that only
                // changes case still raises a change and a throttled reload.
                if (string.Equals(_manufacturerName, value)) return;
                _manufacturerName = value;
                OnPropertyChanged();
            }
        }

        private string _modelName;

        public string ModelName
        {
            get { return _modelName; }
            set
            {
                if (string.Equals(_modelName, value)) return;
                _modelName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A null or empty filter keeps every manufacturer that is not rejected. Otherwise both the
        /// filter and the names are trimmed and matched by prefix, ignoring case: "ac" keeps "
        /// Acme" and drops "Beta".
        /// </summary>
        private Func<IManufacturer, bool> FilterManuf(string filter)
            => string.IsNullOrEmpty(filter)
                ? (new Func<IManufacturer, bool>(manuf => manuf.Status != Status.Rejected))
                : (new Func<IManufacturer, bool>(manuf => manuf.Name.Trim().StartsWith(filter.Trim(), StringComparison.OrdinalIgnoreCase)
                                                          && manuf.Status != Status.Rejected));
    }
}
