/*
 * Empty abstract base that the value object types derive from.
 */
namespace VALTEMEX.Data.Core.DomainDriven
{
    public abstract class ValueObjectBase
    {
        protected ValueObjectBase(){}
    }
}
