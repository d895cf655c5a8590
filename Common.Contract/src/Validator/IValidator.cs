/*
 * Defines a check that gives true or false for a value.
 */
namespace Common.Contract.Validator
{
    public interface IValidator<T>
    {
        bool Validate(T value);
    }
}
