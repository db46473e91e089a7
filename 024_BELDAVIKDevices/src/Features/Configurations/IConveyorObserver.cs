/*
 * The receiving side: it is handed the changed conveyor for instrument-type updates and can be
 * asked to revalidate its configuration.
 */
namespace BELDAVIK.Devices.Features.Configurations
{
    public interface IConveyorObserver
    {
        void UpdateInstrumentType(IConveyorObservable observable);

        void ValidateConfiguration();
    }
}
