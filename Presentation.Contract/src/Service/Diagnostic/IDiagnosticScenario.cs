using Presentation.Contract.Icon;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.Diagnostic
{
    /// <summary>
    /// This interface represents diagnostic scenario.
    /// </summary>
    public interface IDiagnosticScenario
    {
        /// <summary>
        /// Gets the title of the scenario.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Gets the description of the scenario.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the icon of the scenario.
        /// </summary>
        IFontBasedIcon Icon { get; }

        /// <summary>
        /// Executes the scenario asynchronously.
        /// </summary>
        /// <returns><see cref="Task"/> representing diagnostic scenario result.</returns>
        Task<IDiagnosticScenarioResult> RunAsync();
    }
}
