using System;

namespace TalreRen.RDrive.Synchronization.Contract.Converter.EnumConverter
{
    /// <summary>
    /// Converts <see cref="TEnum"/> to/from <see cref="string"/>.
    /// </summary>
    /// <typeparam name="TEnum">The <see cref="Enum"/> type.</typeparam>
    internal interface IEnumConverter<TEnum> where TEnum : Enum
    {
        /// <summary>
        /// Converts <see cref="string"/> to <see cref="TEnum"/>.
        /// </summary>
        /// <param name="value">The string value.</param>
        /// <returns>The <see cref="Enum"/> value.</returns>
        TEnum FromString(string value);

        /// <summary>
        /// Converts <see cref="TEnum"/> to <see cref="string"/>.
        /// </summary>
        /// <param name="value">The <see cref="Enum"/> value.</param>
        /// <returns>The <see cref="string"/> value.</returns>
        string ToString(TEnum value);
    }
}
