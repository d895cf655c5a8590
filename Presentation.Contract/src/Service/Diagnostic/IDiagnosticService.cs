using System.Collections.Generic;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.Diagnostic
{
    /// <summary>
    /// This interface declares methods for getting diagnostic scenarios.
    /// </summary>
    public interface IDiagnosticService
    {
        /// <summary>
        /// Gets the available diagnostic scenarios.
        /// </summary>
        /// <returns><see cref="Task"/> representing enumerable of available diagnostic scenarios.</returns>
        Task<IEnumerable<IDiagnosticScenario>> GetScenariosAsync();
    }
}
