/*
 * Holds the automated weighing conveyors in the service's own storage model.
 */
namespace DSMApplication.Service.StorageModels.AutomatedWeighingDevice
{
    public class AutomatedWeighingConfig
    {
        public PRIRONOR.TD.Contracts.Devices.AutomaticWeighing.Conveyor[] Conveyors { get; set; }
    }
    
}
