/*
 * Another AuthenticationException subtype; it only forwards its required message and inner
 * exception to the base.
 */
namespace Business.Contract.Exceptions.Authentication
{
    public class AuthenticationIncorrectPasscodeException : AuthenticationException
    {
        public AuthenticationIncorrectPasscodeException(string message, System.Exception e)
            : base(message, e)
        {
        }
    }
}
