namespace Presentation.ViewModel.Issue
{
    /// <summary>
    /// Asks for every computation of the issue to run.
    /// </summary>
    public interface IComputeAllComputationTrigger : IComputationTrigger
    {
    }
}
