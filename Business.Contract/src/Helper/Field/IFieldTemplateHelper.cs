using Business.Contract.Model.Common.Field.History.MetaData;
using System;
using System.Linq;

namespace Business.Contract.Helper.Field
{
    /// <summary>
    /// Reads and writes typed field history values according to a field template. The two type
    /// parameters let issue and form fields share one contract.
    /// </summary>
    public interface IFieldTemplateHelper<TFieldTemplate, TFieldHistory>
    {
        /// <summary>
        /// Tries to extract the value from the issue field history.
        /// </summary>
        /// <returns>True if current value could be extracted, otherwise false.</returns>
        /// <param name="fieldTemplate">Field template.</param>
        /// <param name="fieldHistory">Field history.</param>
        /// <param name="value">Value to assign if the value could be extracted.</param>
        /// <typeparam name="TValue">Current value type to extract.</typeparam>
        /// <exception cref="System.ArgumentException">
        /// Thrown when the <paramref name="value"/> argument is not of expected type,
        /// which is the underlying data type of the field.
        /// Thrown when underlying data is not of the extraction type.
        /// Thrown when metadata is not found in the field history.
        /// Thrown when metadata type is not the expected type.
        /// </exception>
        bool TryExtractFieldHistoryValue<TValue>(
            TFieldTemplate fieldTemplate,
            TFieldHistory fieldHistory,
            out TValue value);

        /// <summary>
        /// Serialize field history data including its metadata.
        /// </summary>
        /// <param name="fieldTemplate">Field template.</param>
        /// <param name="value">Value to serialize.</param>
        /// <typeparam name="TValue">Value type.</typeparam>
        /// <returns>Serialized data.</returns>
        string SerializeFieldHistoryValue<TValue>(TFieldTemplate fieldTemplate, TValue value);
    }
}
