/*
 * Holds the server base URL, which can be read and set at runtime.
 */
namespace Presentation.Contract.Manager
{
    public interface IConfigurationManager
    {
        string ServerBaseURL { get; set; }
    }
}
