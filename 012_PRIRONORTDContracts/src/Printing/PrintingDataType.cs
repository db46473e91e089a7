/*
 * Forms the data to print can take: commands, SVG or a flow document.
 */
namespace PRIRONOR.TD.Contracts.Printing
{
    public enum PrintingDataType
    {
        Commands,
        Svg,
        FlowDocument
    }
}
