/*
 * Runs a modal dialog where the user picks or types a manufacturer and a model for one model type,
 * then assigns the chosen or newly built model to the device's Model. The constructor marks the
 * view busy and starts an async chain: it searches manufacturers for the initial name, selects an
 * exact match, then loads that manufacturer's models and selects one by name before going idle.
 * Editing either name reruns its search and reselects exact case-insensitive matches through the
 * selection setters. Save fetches the existing model or builds a pending one, then closes the
 * window. Any proxy failure closes the session, logs the error and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BELDAVIK.Devices.Legacy.Dto;
using BELDAVIK.Devices.Legacy.View;
using BELDAVIK.WPF.Core;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core;

namespace BELDAVIK.Devices.Legacy.ViewModel
{
    public class NewModelViewModel : DSMBaseViewModel
    {
        /// <summary>
        /// Taken once from Proxy.Current and used for every proxy this view model creates.
        /// </summary>
        private readonly IProxyFactory _factory;
        private IProxy<IModelProcess> _modelProxy;
        private IProxy<IManufacturerProcess> _manufacturerProxy;
        private ModelTypeViewModel _modelType;
        private IDevice _device;
        private NewModelView _view;
        /// <summary>
        /// Holds the full result of the last search; the Manufacturers getter returns a
        /// prefix-filtered copy of it.
        /// </summary>
        private IList<LightManufacturer> _manufacturers;
        private IList<LightModel> _models;
        private LightManufacturer _selectedManufacturer;
        private LightModel _selectedModel;
        private string _newManufacturerName;
        private string _newModelName;

        public NewModelViewModel(IDevice device, ModelTypeViewModel modelType, LightManufacturer manufacturer = null, LightModel model = null)
        {
            // SetIdle is passed as the completion action, so the view leaves the busy state only
            // after the whole load chain finishes. If a call fails, the exception handler closes
            // the window instead.
            SetBusy();
            _factory = Proxy.Current.Factory;
            Init(device, modelType, manufacturer, model, SetIdle);
        }

        #region Private methods
        private void Init(IDevice device, ModelTypeViewModel modelType, LightManufacturer manufacturer, LightModel model, Action complete)
        {
            _modelType = modelType;
            _device = device;

            // The handlers are attached before any call, so failures in the initial loads also
            // reach AsyncExceptionOccurred.
            _modelProxy = _factory.CreateProxy<IModelProcess>();
            _modelProxy.ExceptionOccurred += AsyncExceptionOccurred;
            _manufacturerProxy = _factory.CreateProxy<IManufacturerProcess>();
            _manufacturerProxy.ExceptionOccurred += AsyncExceptionOccurred;

            // With no manufacturer given, a fixed default name is used as the initial search text.
            _newManufacturerName = manufacturer != null ? manufacturer.Name : "Synerex Toledo";
            _newModelName = model != null ? model.Name : null;

            // Writes the backing fields instead of using the setters. The NewManufacturerName
            // setter would start another search, and the SelectedManufacturer setter would clear
            // the model name passed in.
            _manufacturerProxy.BeginCall(x => x.GetFastManufacturerListByModelTypeAndSearchQuery(modelType.ModelType.EntityId, _newManufacturerName, 100), manufacturers =>
            {
                Manufacturers = manufacturers.Rows.Cast<DataRow>().Select(row => (new LightManufacturer(row))).ToList();
                // Only an exact, case-insensitive match is selected ("abc" matches "ABC"). A list
                // of prefix matches alone leaves the selection null, and the model load is
                // skipped.
                _selectedManufacturer = _manufacturers.FirstOrDefault(x => x.Name.Equals(_newManufacturerName, StringComparison.OrdinalIgnoreCase));
                RaisePropertyChanged(() => NewManufacturerName);
                RaisePropertyChanged(() => SelectedManufacturer);
                if (_selectedManufacturer != null)
                {
                    _modelProxy.BeginCall(y => y.GetFastModelListByModelTypeAndManufacturerAndSearchQuery(modelType.ModelType.EntityId, new Identifier<IManufacturer>(_selectedManufacturer.Id), _newModelName, 100),
                        models =>
                        {
                            Models = models.Rows.Cast<DataRow>().Select(row => (new LightModel(row))).ToList();
                            // Goes through the SelectedModel setter, which also refreshes
                            // SaveCommand. An exact match does not rewrite the text, so no extra
                            // search starts.
                            SelectModelByName();
                            RaisePropertyChanged(() => NewModelName);
                            if (complete != null)
                            {
                                complete();
                            }
                        });
                }
                else
                {
                    if (complete != null)
                    {
                        complete();
                    }
                }
            });
        }

        /// <summary>
        /// Starts closing the session without waiting for it, logs the error, and closes the
        /// dialog. Both proxies report their failures here.
        /// </summary>
        private void AsyncExceptionOccurred(object sender, VALTEMEX.Core.EventArgs<Exception> e)
        {
            _factory.CreateProxy<IExtendedSessionProcess>()
                .BeginCall(x => x.CloseSession());
            Logger.Error("Error loading model view", e.Argument);
            CloseWindow();
        }

        /// <summary>
        /// ShowDialog blocks until the dialog closes. Keeping _view lets CloseWindow close this
        /// dialog directly.
        /// </summary>
        public void Display(Window parentWindow)
        {
            _view = new NewModelView {DataContext = this, Owner = parentWindow};
            _view.ShowDialog();
        }

        #endregion

        #region Properties
        public IList<LightManufacturer> Manufacturers
        {
            get
            {
                // Stays null until the first search returns.
                if (_manufacturers == null)
                {
                    return _manufacturers;
                }
                var manufacturers = _manufacturers;
                // Narrows the list again by the current text as a case-insensitive prefix. For
                // text "ab", "Abc" is kept and "Xab" is dropped.
                if (!string.IsNullOrEmpty(_newManufacturerName))
                {
                    manufacturers = manufacturers.Where(x => x.Name.StartsWith(_newManufacturerName, StringComparison.OrdinalIgnoreCase)).ToList();
                }
                return manufacturers;
            }
            set
            {
                _manufacturers = value;
                RaisePropertyChanged(() => Manufacturers);
            }
        }

        public IList<LightModel> Models
        {
            get { return _models; }
            set
            {
                _models = value;
                RaisePropertyChanged(() => Models);
            }
        }

        public LightManufacturer SelectedManufacturer
        {
            get { return _selectedManufacturer; }
            set
            {
                // Setting NewManufacturerName below runs a new search that calls this setter
                // again. The nested call finds a name equal to the text and does not set the text,
                // so the recursion stops there.
                if (_selectedManufacturer != value)
                {
                    _selectedManufacturer = value;
                    if (_selectedManufacturer != null && !_selectedManufacturer.Name.Equals(_newManufacturerName, StringComparison.OrdinalIgnoreCase))
                    {
                        NewManufacturerName = _selectedManufacturer.Name;
                    }
                    // A change of manufacturer always restarts the model search with an empty
                    // query, or empties the model list when no manufacturer is selected.
                    NewModelName = "";
                    RaisePropertyChanged(() => SelectedManufacturer);
                    // The SaveCommand getter builds a new command on every read. Raising its
                    // change makes bindings fetch a command whose can-execute reflects the new
                    // selection.
                    RaisePropertyChanged(() => SaveCommand);
                }
            }
        }

        public LightModel SelectedModel
        {
            get { return _selectedModel; }
            set
            {
                if (_selectedModel != value)
                {
                    _selectedModel = value;
                    // The name is copied into the text only when it differs ignoring case, so a
                    // matching selection does not start another model search.
                    if (_selectedModel != null && !_selectedModel.Name.Equals(_newModelName, StringComparison.OrdinalIgnoreCase))
                    {
                        NewModelName = _selectedModel.Name;
                    }
                    RaisePropertyChanged(() => SelectedModel);
                    RaisePropertyChanged(() => SaveCommand);
                }
            }
        }

        public string NewManufacturerName
        {
            get { return _newManufacturerName; }
            set 
            { 
                // Only leading spaces are removed, so trailing spaces typed so far are kept: "  Ab
                // " becomes "Ab ".
                _newManufacturerName = string.IsNullOrEmpty(value) ? value : value.TrimStart();
                RaisePropertyChanged(() => NewManufacturerName);
                // Unlike the model search, this call returns its result directly, so the list and
                // the selection are updated before the setter returns.
                var manufacturers = _manufacturerProxy.Call(x => x.GetFastManufacturerListByModelTypeAndSearchQuery((_modelType.ModelType.EntityId), _newManufacturerName, 100));
                Manufacturers = manufacturers.Rows.Cast<DataRow>().Select(row => new LightManufacturer(row)).ToList();
                // When nothing matches exactly, the selection becomes null. That also clears the
                // model list and selection, so Save will build a new manufacturer and model.
                SelectManufacturerByName();
            }
        }

        private void SelectManufacturerByName()
        {
            if (_manufacturers != null)
            {
                SelectedManufacturer = _manufacturers.FirstOrDefault(x => x.Name.Equals(_newManufacturerName, StringComparison.OrdinalIgnoreCase));
            }
        }

        public string NewModelName
        {
            get { return _newModelName; }
            set
            {
                // Both ends are trimmed here: " X1 " becomes "X1".
                _newModelName = string.IsNullOrEmpty(value) ? value : value.Trim();
                RaisePropertyChanged(() => NewModelName);
                if (_selectedManufacturer != null)
                {
                    _modelProxy.BeginCall(x => x.GetFastModelListByModelTypeAndManufacturerAndSearchQuery((_modelType.ModelType.EntityId), new Identifier<IManufacturer>(_selectedManufacturer.Id), _newModelName, 100),
                        models =>
                        {
                            Models = models.Rows.Cast<DataRow>().Select(row => (new LightModel(row))).ToList();
                            // The exact-name selection runs through a proxy created over this
                            // instance, and SaveCommand is refreshed in that call's completion
                            // callback.
                            _factory.CreateProxy(this).BeginCall(x => x.SelectModelByName(), () => RaisePropertyChanged(() => SaveCommand));
                        });
                }
                else
                {
                    // Without a manufacturer there are no models to list. Clearing the selection
                    // means Save will build a new model from the typed name.
                    Models = new List<LightModel>();
                    SelectedModel = null;
                    RaisePropertyChanged(() => SaveCommand);
                }
            }
        }

        private void SelectModelByName()
        {
            if (_models != null)
            {
                SelectedModel = _models.FirstOrDefault(x => x.Name.Equals(_newModelName, StringComparison.OrdinalIgnoreCase));
            }
        }

        #endregion

        #region Commands
        public ICommand CancelCommand { get { return new DelegateCommand(CancelExecuted); } }

        private void CancelExecuted(object parameters)
        {
            CloseWindow();
        }

        /// <summary>
        /// Closes the dialog directly when it was opened through Display; otherwise asks the window
        /// manager to close the window bound to this view model.
        /// </summary>
        private void CloseWindow()
        {
            if (_view != null)
            {
                _view.Close();
            }
            else
            {
                WPFWindowManager.Instance.CloseWindow(this);
            }
        }

        public ICommand SaveCommand { get { return new DelegateCommand(SaveExecuted, SaveCanExecute); } }

        private void SaveExecuted(object parameters)
        {
            SetBusy();
            // Idle and close happen only after _device.Model has been assigned, which may be
            // inside an async callback.
            Action complete = () =>
            {
                SetIdle();
                CloseWindow();
            };
            if (_selectedManufacturer == null)
            {
                // A placeholder with Id 0 and Pending status carries the typed name, so
                // CreateModel can look it up by name or initialize a new manufacturer from it.
                _selectedManufacturer = new LightManufacturer
                {
                    Id = 0,
                    Name = _newManufacturerName,
                    Status = Status.Pending
                };
                CreateModel(complete);
            }
            else
            {
                CreateModel(complete);
            }
        }

        private void CreateModel(Action callback = null)
        {
            // With no model selected, a new model is initialized asynchronously. Otherwise the
            // selected model is fetched by its id and the callback runs right away.
            if (_selectedModel == null)
            {
                _modelProxy.BeginCall(x => x.InitializeModel(), (model =>
                {
                    // Looking up by name first reuses a stored manufacturer even when none was
                    // selected in the list. Only if none is found is a new one initialized.
                    var manufacturer = _manufacturerProxy.Call(x => x.GetManufacturerByName(_selectedManufacturer.Name));
                    if (manufacturer == null)
                    {
                        manufacturer = _manufacturerProxy.Call(x => x.InitializeManufacturer());
                    }
                    // Only a manufacturer whose id is 0 takes the name and status from the
                    // selection; one with a nonzero id keeps its own.
                    if (manufacturer.EntityId.Id == 0)
                    {
                        manufacturer.Name = _selectedManufacturer.Name;
                        manufacturer.Status = _selectedManufacturer.Status;
                    }
                    model.Manufacturer = manufacturer;
                    model.ModelType = _modelType.ModelType;
                    // The model takes the typed name rather than a listed model's name, always
                    // starts as Pending, and is assigned to the device before the callback runs.
                    model.Name = _newModelName;
                    model.Status = Status.Pending;
                    _device.Model = model;
                    if (callback != null)
                    {
                        callback();
                    }
                }));
            }
            else
            {
                _device.Model = _modelProxy.Call(x => x.GetModel(new Identifier<IModel>(_selectedModel.Id)));
                if (callback != null)
                {
                    callback();
                }
            }
        }

        /// <summary>
        /// Save is enabled when neither the selected manufacturer nor the selected model is
        /// Rejected, a manufacturer is selected or a name is typed, and a model name is present.
        /// With no selection, manufacturer text "Abc" and model text "" gives false; model text
        /// "X1" gives true.
        /// </summary>
        private bool SaveCanExecute(object parameters)
        {
            return !((_selectedManufacturer != null && _selectedManufacturer.Status == Status.Rejected) || 
                (_selectedModel != null && _selectedModel.Status == Status.Rejected)) &&
                ((_selectedManufacturer != null || !string.IsNullOrEmpty(_newManufacturerName)) && !string.IsNullOrEmpty(_newModelName));
        }
        #endregion
    }
}
