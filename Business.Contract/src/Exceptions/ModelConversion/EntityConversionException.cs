/*
 * Standalone exception whose message and inner exception default to null and pass unchanged to
 * System.Exception.
 */
namespace Business.Contract.Exceptions.ModelConversion
{
	public class EntityConversionException : System.Exception
	{
		public EntityConversionException(string message = null, System.Exception innerException = null)
			: base(message, innerException)
		{
		}
	}
}
