namespace BELDAVIK.EVNOVIK.Core.MVVM
{
    using System;
    using System.Linq.Expressions;

    using BELDAVIK.EVNOVIK.Core.Extensions;

    /// <summary>
    /// MVVM ViewModel extensions
    /// </summary>
    public static class ViewModelExtensions
    {
        /// <summary>
        /// Triggers the property changed.
        /// </summary>
        /// <typeparam name="T">The Viewmodel type</typeparam>
        /// <param name="sender">The target.</param>
        /// <param name="expression">A function referencing a property in the target viewmodel.</param>
        public static void TriggerPropertyChanged<T>(this T sender, Expression<Func<T, object>> expression) where T : ViewModel
        {
            // GetMemberName throws on a null or unsupported expression; the empty check only
            // guards an empty name.
            var propertyName = sender.GetMemberName(expression);
            if (!string.IsNullOrEmpty(propertyName))
            {
                // Resolves to the instance method taking a string, since that is more specific
                // than this generic extension.
                sender.TriggerPropertyChanged(propertyName);
            }
        }
    }
}
