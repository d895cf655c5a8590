/*
 * Credentials returned for a demo user: email and password.
 */
namespace Business.Contract.Service.Demo
{
    public interface IDemoUser
    {
        string Email { get; }
        string Password { get; }
    }
}
