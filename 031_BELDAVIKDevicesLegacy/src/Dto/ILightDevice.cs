/*
 * Full text view of a device row, adding customer, manufacturer, model and proposed-change fields
 * to the base list fields, plus three read-only Displayed values.
 */
namespace BELDAVIK.Devices.Legacy.Dto
{
    public interface ILightDevice : IBaseDeviceListDevice
    {
        string CustomerName { get; set; }
        string CustomerLocationNumber { get; set; }
        string ProposedCustomerId { get; set; }
        string ManufacturerName { get; set; }
        string Location { get; set; }
        string ModelType { get; set; }
        string ModelTypeTranslation { get; set; }
        /// <summary>
        /// Redeclares ModelName with a setter, hiding the read-only base member; code holding the
        /// base interface type sees only the getter.
        /// </summary>
        string ModelName { get; set; }
        string Configuration { get; set; }
        string ProposedSerialNumber { get; set; }
        string ChangesExist { get; set; }
        string ProposedCustomerName { get; set; }
        string DisplayedSerialNumber { get; }
        string DisplayedCustomerName { get; }
        string DisplayedCustomerLocationNumber { get; }
    }
}
