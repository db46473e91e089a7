/*
 * Supplies the Printly path that PrintlyService resolves before each printout.
 */
namespace BELDAVIK.Printout.Printly
{
    public interface IPrintlyConfig
    {
        string PrintlyPath { get; }
    }
}
