/*
 * AuthenticationException subtype storing nothing itself; message and wrapped exception go
 * straight to the base.
 */
namespace Business.Contract.Exceptions.Authentication
{
    public class AuthenticationIncorrectRefreshTokenException : AuthenticationException
    {
        public AuthenticationIncorrectRefreshTokenException(string message, System.Exception e)
            : base(message, e)
        {
        }
    }
}
