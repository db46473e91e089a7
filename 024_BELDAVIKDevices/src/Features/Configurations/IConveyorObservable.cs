/*
 * The subject side of an observer pair: a conveyor exposes its number, instrument type code and
 * sum-scale flag, takes observers through Attach and Detach, and announces instrument-type and
 * weighing-configuration changes.
 */
namespace BELDAVIK.Devices.Features.Configurations
{
    public interface IConveyorObservable
    {
        void InstrumentTypeChanged();

        void WeighingConfigurationChanged();

        void Attach(IConveyorObserver observer);

        void Detach(IConveyorObserver observer);

        int Number { get; set; }

        string InstrumentTypeCode { get; set; }
        bool SumScale { get; set; }
    }
}
