/*
 * Defines the fixed set of tag names attached to crash reports. Each static property builds a new
 * instance on every access, so two tags with the same String are different objects, and only
 * String identifies a tag.
 */
using Presentation.Contract.ErrorTracking;

namespace Presentation.Implementation.Presentation.ErrorTracking
{
    internal class ErrorTag : IErrorTag
    {
        public static ErrorTag DataConversionError => new ErrorTag("DataConversionError");
        public static ErrorTag MissingDataError => new ErrorTag("MissingDataError");
        public static ErrorTag SyncCriticalError => new ErrorTag("SyncCriticalError");
        public static ErrorTag SyncMinorError => new ErrorTag("SyncMinorError");
        public static ErrorTag NonCriticalServiceError => new ErrorTag("NonCriticalServiceError");
        public static ErrorTag BusinessSanityError => new ErrorTag("BusinessSanityError");

        private ErrorTag(string reprString)
        {
            String = reprString;
        }

        public string String { get; private set; }
    }
}
