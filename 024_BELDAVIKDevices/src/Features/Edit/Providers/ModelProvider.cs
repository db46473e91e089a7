/*
 * Supplies approved models as auto-complete suggestions. They are fetched once through a service
 * proxy when the provider is constructed, and each is matched by its DisplayedName.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;
using System;
using System.Collections.ObjectModel;

namespace BELDAVIK.Devices.Features.Edit.Providers
{
    public class ModelProvider : BaseProvider<IModel>
    {
        public ModelProvider()
        {
            var list = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelProcess>()
                .Call(x => x.GetApprovedModels());

            this.Data = new ObservableCollection<IModel>(list);
        }

        #region Overrides of BaseProvider<T>

        /// <summary>
        /// This selects the text that BaseProvider's matching compares against the typed filter.
        /// </summary>
        protected override Func<IModel, string> FilterFunc { get; set; }
            = model => model.DisplayedName;

        #endregion
    }
}
