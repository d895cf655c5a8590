/*
 * Generic contract that turns any value of type T into a string.
 */
namespace Presentation.Contract.Formatter
{
    public interface IFormatter<T>
    {
        string Format(T t);
    }
}
