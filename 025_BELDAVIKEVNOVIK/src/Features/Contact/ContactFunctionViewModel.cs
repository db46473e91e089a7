/*
 * Wraps one contact-function entity for binding. It holds the entity's Code and Description
 * together with a checkbox state that the entity itself does not carry. Rows are built through
 * FromContactEntity, which copies the two text fields and keeps the entity reference, so checked
 * rows can be mapped back to their entities. Each setter skips a value equal to the current one
 * and otherwise raises a change notification for its own property.
 */
namespace BELDAVIK.EVNOVIK.Features.Contact
{
    #region Using Directives

    using BELDAVIK.EVNOVIK.Core.MVVM;

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    #endregion Using Directives

    // Bindable row for a list of contact functions; the attributes only silence analyzer warnings
    // and do not change behavior.
    [System.Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
                                                     "Microsoft.Maintainability",
                                                     "CA1724:TypeNamesShouldNotMatchNamespaces",
                                                     Justification =
                                                         "Previous versions was overwritten during assembly changes"
        )]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
                                                     "Design",
                                                     "CA1062:Validate arguments of public methods",
                                                     MessageId = "serializationInfo",
                                                     Justification =
                                                         "Previous versions was overwritten during assembly changes"
        )]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
                                                     "Design",
                                                     "CA1062:Validate arguments of public methods",
                                                     MessageId = "context",
                                                     Justification =
                                                         "Previous versions was overwritten during assembly changes"
        )]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
                                                     "Design",
                                                     "RCS1102:Make class static.",
                                                     Justification =
                                                         "Warning is for future and not valid for default model binders."
        )]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
                                                     "ReSharper",
                                                     "MemberCanBePrivate.Global",
                                                     Justification =
                                                         "General principle for binder classes for used from the user interface."
        )]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
                                                     "ReSharper",
                                                     "UnusedAutoPropertyAccessor.Global",
                                                     Justification =
                                                         "General principle for binder classes for used from the user interface."
        )]
    public class ContactFunctionViewModel : ViewModel
    {
        #region Fields

        private string code;

        private string description;

        // Starts false, so every row built by FromContactEntity begins unchecked.
        private bool isChecked;

        private IContactFunction contactFunction;
        #endregion

        #region CTOR

        public ContactFunctionViewModel() { }

        #endregion

        #region Properties

        public string Code
        {
            get => code;
            set
            {
                // Ordinal comparison means a change in letter case, or null replaced by an empty
                // string, counts as a change and raises a notification.
                if (string.Equals(code, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                code = value;
                RaisePropertyChanged();
            }
        }

        public string Description
        {
            get => description;
            set
            {
                if (string.Equals(description, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                description = value;
                RaisePropertyChanged();
            }
        }

        public bool IsChecked
        {
            get => isChecked;
            set
            {
                // Both bools are boxed for this call, but the outcome is the same as a plain value
                // comparison.
                if (Equals(isChecked, value))
                {
                    return;
                }

                isChecked = value;
                RaisePropertyChanged();
            }
        }

        // Only assigning a different instance raises a notification for this property.
        public IContactFunction ContactFunction
        {
            set
            {
                // With interface-typed operands this is a reference comparison, so a distinct
                // entity instance carrying the same data is still assigned and announced.
                if (contactFunction == value)
                {
                    return;
                }

                contactFunction = value;
                RaisePropertyChanged();
            }
            get => contactFunction;
        }
        #endregion
        // Reads Code and Description from the entity once, at creation; later edits to these
        // view-model properties do not write back to the entity, which stays reachable through
        // ContactFunction. A null argument throws NullReferenceException when its Code is read.
        public static ContactFunctionViewModel FromContactEntity(IContactFunction contactFunc)
        {
            return new ContactFunctionViewModel
            {
                Code = contactFunc.Code, Description = contactFunc.Description, ContactFunction = contactFunc
            };
        }
    }
}
