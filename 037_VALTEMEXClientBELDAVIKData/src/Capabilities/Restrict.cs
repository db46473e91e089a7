using NHibernate.Criterion;
using System;
using System.Linq.Expressions;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities {
	/// <summary>
    /// Restrict builder using to define criteria
    /// </summary>
	public static class Restrict {
        /// <summary>
        /// Starts building a specific string based criterion
        /// </summary>
        /// <typeparam name="T">The type we are working with</typeparam>
        /// <param name="expr">The expression that defines the target for the query</param>
        /// <returns>The string criterion builder</returns>
		public static StringRestrictionBuilder<T> On<T>(Expression<Func<T, object>> expr) {
			// Entry point for building LIKE criteria on one mapped property, e.g.
			// Restrict.On<Customer>(c => c.Name).StartsWith("ab").
			return new StringRestrictionBuilder<T>(expr);
		}
		/// <summary>
		/// A class meant to help build string restrictions
		/// </summary>
		/// <typeparam name="T"></typeparam>
		public class StringRestrictionBuilder<T> {
			private readonly Expression<Func<T, object>> _expression;
			/// <summary>
			/// Initializes a new instance of the StringRestrictionBuilder class.
			/// </summary>
			/// <param name="expression"></param>
			public StringRestrictionBuilder(Expression<Func<T, object>> expression) {
				this._expression = expression;
			}
            /// <summary>
            /// Looks for the item to start with the provided string
            /// </summary>
            /// <param name="value">The value being looked for at the start of the item</param>
            /// <returns>The like criterion</returns>
			public AbstractCriterion StartsWith(string value) {
				// MatchMode.Start appends the wildcard, so "ab" becomes the pattern "ab%".
				return Restrictions.On(_expression).IsLike(value, MatchMode.Start);
			}
            /// <summary>
            /// Looks for the item to contain the provided string
            /// </summary>
            /// <param name="value">The value being looked for in the item</param>
            /// <returns>The like criterion</returns>
			public AbstractCriterion Contains(string value) {
				// MatchMode.Anywhere wraps the value, so "ab" becomes "%ab%".
				return Restrictions.On(_expression).IsLike(value, MatchMode.Anywhere);
			}
            /// <summary>
            /// Looks for the item to end with the provided string
            /// </summary>
            /// <param name="value">The value being looked for at the end of the item</param>
            /// <returns>The like criterion</returns>
            public AbstractCriterion EndsWith(string value) {
				// MatchMode.End prepends the wildcard, so "ab" becomes "%ab".
				return Restrictions.On(_expression).IsLike(value, MatchMode.End);
			}
		}
	}
}
