/*
 * An empty class that holds only a parameterless constructor.
 */
namespace BELDAVIK.WPF.Core.Common
{
    public class DSMWPFUserControlBase
    {
        public DSMWPFUserControlBase()
        {
        }
    }
}
