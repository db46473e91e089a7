/*
 * One id-and-name entry for a value list; Id may be null.
 */
namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class ValueListContract
    {
        public long? Id { get; set; }
        public string Name { get; set; }
    }
}
