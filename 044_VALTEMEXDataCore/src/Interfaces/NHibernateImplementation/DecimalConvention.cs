/*
 * Fluent NHibernate property convention that gives decimal columns, and any property named Value,
 * a fixed precision and scale.
 */
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Instances;
using System;

namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    public class DecimalConvention : IPropertyConvention
    {


        public void Apply(IPropertyInstance instance)
        {

            if (instance.Type == typeof(decimal) || instance.Type == typeof(decimal?) || instance.Name == "Value")
            {
                // Precision 25 with scale 9 allows 16 digits before the point and 9 after.
                instance.Precision(25);
                instance.Scale(9);
            }

        }
    }
}
