namespace Common.Contract.Converter
{
    /// <summary>
    /// Converts an enum value to and from its string form.
    /// </summary>
    public interface IEnumConverter<TEnumType> where TEnumType : struct
    {
        TEnumType FromString(string value);

        string ToString(TEnumType value);
    }
}
