using System;

namespace Business.Contract.Model.Preset
{
    /// <summary>
    /// Base interface used to describe a preset of <typeparamref name="TValue"/> values
    /// </summary>
    /// <typeparam name="TValue">Type of the data for this preset</typeparam>
    public interface IValuePreset<TValue> : IPreset
    {
        /// <summary>
        /// The typed value read from RawValue.
        /// </summary>
        TValue Value { get; }
    }
}
