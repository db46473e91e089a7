using System;
using System.Linq.Expressions;
using System.Reflection;

namespace BELDAVIK.EVNOVIK.Core.Extensions
{
    /// <summary>
    /// Provides extension methods to retrieve property informations
    /// </summary>
    public static class PropertyExtensions
    {
        /// <summary>
        /// Retrieves the name of a property using a lambda exprssion.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="expression">the lambda expression used to retrieve the name</param>
        /// <returns>the name of a property as string</returns>
        public static string GetPropertyName<T>(this Expression<Func<T>> expression)
        {
            // Throws InvalidOperationException unless the body is a plain property access.
            return GetPropertyInfo<T>(expression).Name;
        }

        /// <summary>
        /// Retrieves the name of a property using a lambda exprssion.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="expression">the lambda expression used to retrieve the name</param>
        /// <returns>the name of a property as string</returns>
        public static string GetPropertyName<T>(this Expression<Func<T, object>> expression)
        {
            // A value-type property is boxed to object, which wraps the body in a conversion and
            // makes this throw.
            return GetPropertyInfo<T>(expression).Name;
        }

        public static PropertyInfo GetPropertyInfo<T>(this Expression<Func<T>> expression)
        {
            var body = expression.Body as MemberExpression;
            if (body == null)
            {
                throw new InvalidOperationException("expression must consist of a property access");
            }

            var prop = body.Member as PropertyInfo;
            if (prop == null)
            {
                throw new InvalidOperationException("expression must consist of a property access");
            }
            return prop;
        }

        /// <summary>
        /// Gets the property information of a property of the given type.
        /// </summary>
        /// <typeparam name="T">The type declaring the property.</typeparam>
        /// <param name="propertyLambda">Property name. (use: "x => x.Property"</param>
        /// <returns>The property information of the referenced property.</returns>
        public static PropertyInfo GetPropertyInfo<T>(Expression<Func<T, object>> propertyLambda)
        {
            Type type = typeof(T);
            // As with the overload above, value-type properties arrive wrapped in a conversion and
            // are reported here as a method.
            MemberExpression memberExpr = propertyLambda.Body as MemberExpression;

            if (memberExpr == null)
            {
                throw new ArgumentException(string.Format("Expression '{0}' refers to a method, not a property.", propertyLambda.ToString()));
            }

            PropertyInfo propInfo = memberExpr.Member as PropertyInfo;
            if (propInfo == null)
            {
                throw new ArgumentException(string.Format("Expression '{0}' refers to a field, not a property.", propertyLambda.ToString()));
            }

            if ((type != propInfo.ReflectedType) && (!type.IsSubclassOf(propInfo.ReflectedType)))
            {
                throw new ArgumentException(string.Format("Expresion '{0}' refers to a property that is not from type {1}.", propertyLambda.ToString(), type));
            }

            return propInfo;
        }

        /// <summary>
        /// Gets the property information.
        /// </summary>
        /// <typeparam name="TSource">The type of the source.</typeparam>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="property">The property.</param>
        /// <returns></returns>
        public static PropertyInfo GetPropertyInfo<TSource, TValue>(this Expression<Func<TSource, TValue>> property)
        {
            if (property == null)
                throw new ArgumentNullException("property");

            var memberExpression = property.Body as MemberExpression;
            if (memberExpression == null)
                throw new ArgumentException("Expression is not a property", "property");

            var prop = memberExpression.Member as PropertyInfo;
            if (prop == null)
                throw new ArgumentException("Expression is not a property", "property");

            return prop;
        }
    }
}
