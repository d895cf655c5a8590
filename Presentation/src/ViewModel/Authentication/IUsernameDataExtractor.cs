using Presentation.Contract.Extractor;

namespace Presentation.ViewModel.Authentication
{
    /// <summary>
    /// Extracts a user name from a scanned value.
    /// </summary>
    public interface IUsernameDataExtractor : IDataExtractor<string, string>
    {
    }
}
