/*
 * Generates one printout from the values carried in PrintlyArguments.
 */
namespace BELDAVIK.Printout.Printly
{
    public interface IPrintlyService
    {
        void GeneratePrintout(PrintlyArguments args);
    }
}
