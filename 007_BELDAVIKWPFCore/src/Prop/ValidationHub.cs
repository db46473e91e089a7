/*
 * Combines several validables into one that is valid only when all of its children are valid. Each
 * added child has its ValidationStatusChanged wired back to Validate, so a change in any child
 * revalidates every child. The hub raises its own status and property-change events only when its
 * overall validity flips.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BELDAVIK.WPF.Core.Prop
{
    public class ValidationHub : IValidable, INotifyPropertyChanged
{
    private readonly List<IValidable> _validables = new List<IValidable>();

    public event EventHandler ValidationStatusChanged;

    public event PropertyChangedEventHandler PropertyChanged;

    public ValidationHub(params IValidable[] validables)
    {
        if (validables == null)
        {
            throw new ArgumentNullException("validables");
        }
        foreach (IValidable validable in validables)
        {
            AddValidable(validable);
        }
    }

    public void AddValidable(IValidable validable)
    {
        if (validable == null)
        {
            throw new ArgumentNullException("validable");
        }
        // The handler ignores which child fired and revalidates the whole set; the subscription is
        // made before the child is stored.
        validable.ValidationStatusChanged += (sender, args) => Validate();
        _validables.Add(validable);
    }

    public bool Validate()
    {
        // IsValid reads the children's current Errors before this pass, so it captures the
        // validity from before revalidation.
        bool currentlyIsValid = IsValid;

        // The non-short-circuit & makes every child run Validate even after one fails, so each
        // child's Errors stays up to date; with no children the result is true.
        var valid = _validables.Aggregate(true, (current, validable) => current & validable.Validate());

        // Events are raised only on a flip, for example from valid to invalid; a change from one
        // error message to another while still invalid raises nothing.
        if (currentlyIsValid != valid) {
            ValidationStatusChanged?.Invoke(this, EventArgs.Empty);
            
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsValid"));
            
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Errors"));
        }

        return valid;
    }


    public IEnumerable<string> Errors => _validables.SelectMany(v => v.Errors);


    /// <summary>
    /// IsValid is derived from the children's Errors, not from the value returned by the last
    /// Validate call.
    /// </summary>
    public bool IsValid => !Errors.Any();
}
}
