namespace Common.Contract.Converter
{
    /// <summary>
    /// Converts a value of <typeparamref name="TFrom"/> into a <typeparamref name="TResult"/>.
    /// </summary>
    public interface IConverter<TFrom, TResult>
    {
        TResult Convert(TFrom from);
    }
}
