/*
 * Carries one query parameter's name, value and NHibernate type as freely settable properties.
 */
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    internal class SqlParameter:IParameter
    {
        public string ParameterName { get; set; }
        public object Value { get; set; }
        public NHibernate.Type.IType Type { get; set; }
    }
}
