using System;
using System.Threading.Tasks;

namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// A service for inputting dates and times.
    /// </summary>
    public interface IDateTimeInputService
    {
        /// <summary>
        /// Opens a date/time picker and awaits the user's input.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns>The data input result.</returns>
        Task<DataInputResult<DateTime>> PickDateTimeAsync(DateTimeInputConfiguration configuration);
    }
}
