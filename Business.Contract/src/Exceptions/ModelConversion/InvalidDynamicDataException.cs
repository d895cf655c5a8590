/*
 * Formats an error for data that could not be read as a given dynamic data type. The enum
 * constructor turns the type into text with ToString and then shares the string path. For example,
 * Json with data "{x" gives "Failed to interpret dynamic data as Json, data string: {x".
 */
using Business.Contract.Model;

namespace Business.Contract.Exceptions.ModelConversion
{
    public class InvalidDynamicDataException : System.Exception
    {
        public InvalidDynamicDataException(DynamicDataType dynamicDataType, string dataString = null, System.Exception innerException = null)
            : base(ToMessageInternal(dynamicDataType, dataString), innerException)
        {
        }

        public InvalidDynamicDataException(string dynamicDataType, string dataString = null, System.Exception innerException = null)
            : base(ToMessageInternal(dynamicDataType, dataString), innerException)
        {
        }

        /// <summary>
        /// Uses the message text as given; passing an Exception as the second argument can only
        /// match this overload.
        /// </summary>
        public InvalidDynamicDataException(string message, System.Exception innerException = null)
            : base(message, innerException)
        {
        }

        private static string ToMessageInternal(DynamicDataType dynamicDataType, string dataString = null)
        {
            return ToMessageInternal(dynamicDataType.ToString(), dataString);
        }

        /// <summary>
        /// A null, empty or whitespace data string is replaced by a fixed note instead of being
        /// printed.
        /// </summary>
        private static string ToMessageInternal(string dynamicDataType, string dataString = null)
        {
            return $"Failed to interpret dynamic data as {dynamicDataType}, " +
                (string.IsNullOrWhiteSpace(dataString) ? "data string not available to be viewed." : $"data string: {dataString}");
        }
    }
}
