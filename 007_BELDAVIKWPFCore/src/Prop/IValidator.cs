/*
 * Validator returning a string per value; T is contravariant.
 */
namespace BELDAVIK.WPF.Core.Prop
{
    public interface IValidator<in T>
    {
        bool ValidationCutOff { get; }
        string Validate(T value);
    }
}
