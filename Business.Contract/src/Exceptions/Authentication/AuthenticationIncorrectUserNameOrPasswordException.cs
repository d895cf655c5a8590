/*
 * AuthenticationException subtype whose two required constructor arguments are handed to the base
 * without change.
 */
namespace Business.Contract.Exceptions.Authentication
{
    public class AuthenticationIncorrectUserNameOrPasswordException : AuthenticationException
    {
        public AuthenticationIncorrectUserNameOrPasswordException(string message, System.Exception e)
            : base(message, e)
        {
        }
    }
}
