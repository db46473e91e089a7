/*
 * Kinds of automatic weighing instrument, each with a fixed numeric value.
 */
namespace PRIRONOR.TD.Contracts.Devices.Enums
{
    public enum AutomaticWeighingType
    {
        Catchweigher = 0,
        Checkweigher = 1,
        GravimetricFiller = 2,
        WeighingInMotion = 3,
    }
}
