using System.Collections.Generic;
using System.Threading.Tasks;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface declares methods for retrieving collection of library credites used in the app.
    /// </summary>
    public interface ILibraryCreditProvider
    {
        /// <summary>
        /// Returns asynchronously <see cref="IEnumerable{ILibraryCredit}" /> representing library credites used in the app. <see cref="Task" />.
        /// </summary>
        /// <returns>Library credites</returns>
        Task<IEnumerable<ILibraryCredit>> GetCreditsAsync();
    }
}
