/*
 * Contract for a manufacturer, known only by name, plus two change flags. The static helpers query
 * the manufacturer process: one lists names for a model type, the other returns changed
 * manufacturers. AddUpdate sends a freshly initialized entity carrying only this name.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using System.Runtime.Serialization;

namespace DSMApplication.Service.V1.Models
{
    [DataContract]
    public class Manufacturer
    {
        #region [[ PROPERTIES ]]

        [DataMember]
        public string ManufacturerName { get; set; }

        [DataMember]
        public bool DataHasChanged { get; set; }

        [DataMember]
        public bool DataIsNew { get; set; }

        #endregion

        #region [[ CONSTRUCTORS ]]

        public Manufacturer()
        {
            // Starts empty, so the serialized name is not null unless a caller sets it.
            ManufacturerName = "";
        }

        #endregion

        #region [[ STATIC FUNCTIONS ]]

        /// <summary>
        /// Retrieves all manufacturers by model type
        /// </summary>
        internal static List<string> GetManufacturers(string modelType)
        {
            // Only the names are projected, so the result is a list of strings rather than
            // Manufacturer objects.
            return Proxy.Current.Factory.CreateProxy<IManufacturerProcess>().Call(x => x.GetManufacturersByModelTypeName(modelType)).Select(x => x.Name).ToList();
        }
        #endregion

        #region [[ FUNCTIONS ]]

        public void AddUpdate(bool createdLocally)
        {
            var proxyManufacturerProcess = Proxy.Current.Factory.CreateProxy<IManufacturerProcess>();
            // No id is copied onto the new entity; the name is the only value sent.
            IManufacturer manufacturer = proxyManufacturerProcess.Call(x => x.InitializeManufacturer());
            manufacturer.Name = ManufacturerName;

            proxyManufacturerProcess.Call(x => x.AddUpdateManufacturer(manufacturer));
        }
        public void AddUpdate()
        {
            AddUpdate(false);
        }

        /// <summary>
        /// Retrieves all manufacturers whose data has changed
        /// </summary>
        public static List<Manufacturer> GetChangedManufacturers()
        {
            // Only the name is filled, so DataHasChanged and DataIsNew are false on every returned
            // object.
            return Proxy.Current.Factory.CreateProxy<IManufacturerProcess>().Call(x => x.GetChangedManufacturers()).Select(x => new Manufacturer { ManufacturerName = x.Name }).ToList();
        }

        public static void UpdateChangedFlag(string manufacturer)
        {
        }
        #endregion
    }
}
