using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using System;

namespace Business.Contract.Service.Form
{
    /// <summary>
    ///     Form Field History Info.
    /// </summary>
    public interface IFormFieldHistoryInfo
    {
        /// <summary>
        ///     Form Field Template.
        /// </summary>
        /// <exception cref="ArgumentException">If <see cref="IFormFieldTemplate" /> is not valid.</exception>
        IFormFieldTemplate FormFieldTemplate { get; }

        /// <summary>
        ///     Form Field History meta data.
        /// </summary>
        /// <exception cref="ArgumentException">If <see cref="IFormFieldHistoryMetaData" /> is not valid.</exception>
        IFormFieldHistoryMetaData MetaData { get; }
    }

    /// <summary>
    ///     Form Field History Info.
    /// </summary>
    /// <typeparam name="TValue">Form Field History Value Type.</typeparam>
    public interface IFormFieldHistoryInfo<out TValue> : IFormFieldHistoryInfo
    {
        /// <summary>
        ///     Form Field Value.
        /// </summary>
        /// <exception cref="ArgumentException">If <typeparamref name="TValue" /> is not valid.</exception>
        TValue Value { get; }
    }
}
