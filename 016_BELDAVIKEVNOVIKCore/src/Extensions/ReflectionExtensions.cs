/*
 * Builds readable names from types and from lambda expressions. DescribeType formats generic types
 * recursively. The GetMemberName overloads reduce a lambda body to the name of the property, field
 * or method it refers to. The public overloads only null-check and pass the body to the private
 * Expression overload, which dispatches by node kind.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace BELDAVIK.EVNOVIK.Core.Extensions
{
    public static class ReflectionExtensions
    {
        public static string DescribeType(this Type type)
        {
            var description = type.Name;

            if (type.IsGenericType)
            {
                // Type.Name keeps the arity suffix, so Dictionary<string,List<int>> becomes
                // Dictionary`2<String,List`1<Int32>>.
                description = type.Name + "<" +
                              type.GetGenericArguments().Select(gt => gt.DescribeType()).Aggregate(
                                          (p, gt) => p = p + "," + gt)
                                          .Trim(new[] { ',' }) + ">";
            }

            return description;
        }

        public static string GetMemberName<T>(this T instance, Expression<Func<T, object>> expression)
        {
            // The instance is not used; it only lets the compiler infer T from the object.
            return GetMemberName<T>(expression);
        }

        public static string GetMemberName<T>(this Expression<Func<T, object>> expression)
        {
            if (expression == null)
            {
                throw new ArgumentException("The expression cannot be null.");
            }

            return GetMemberName(expression.Body);
        }

        public static string GetMemberName<T>(this T instance, Expression<Action<T>> expression)
        {
            return GetMemberName<T>(expression);
        }

        public static string GetMemberName<T>(Expression<Action<T>> expression)
        {
            if (expression == null)
            {
                throw new ArgumentException("The expression cannot be null.");
            }

            return GetMemberName(expression.Body);
        }

        private static string GetMemberName(Expression expression)
        {
            if (expression == null)
            {
                throw new ArgumentException("The expression cannot be null.");
            }

            if (expression is MemberExpression)
            {
                // Reference type property or field
                var memberExpression = (MemberExpression)expression;
                return memberExpression.Member.Name;
            }

            if (expression is MethodCallExpression)
            {
                // Reference type method
                var methodCallExpression = (MethodCallExpression)expression;
                return methodCallExpression.Method.Name;
            }

            // A lambda typed to return object wraps a value-type result in a Convert node; for
            // example, x => x.Count becomes Convert(x.Count), so the operand holds the real
            // member.
            if (expression is UnaryExpression)
            {
                // Property, field of method returning value type
                var unaryExpression = (UnaryExpression)expression;
                return GetMemberName(unaryExpression);
            }

            // Other body shapes, such as constants or x => x itself, are rejected here.
            throw new ArgumentException("Invalid expression");
        }

        private static string GetMemberName(UnaryExpression unaryExpression)
        {
            if (unaryExpression.Operand is MethodCallExpression)
            {
                var methodExpression = (MethodCallExpression)unaryExpression.Operand;
                return methodExpression.Method.Name;
            }

            // Any operand other than a method call is treated as a member access; a different node
            // makes this cast throw.
            return ((MemberExpression)unaryExpression.Operand).Member.Name;
        }
    }
}
