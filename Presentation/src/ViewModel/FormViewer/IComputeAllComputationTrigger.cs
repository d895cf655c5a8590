namespace Presentation.ViewModel.FormViewer
{
    /// <summary>
    /// Asks for every computation of the form to run.
    /// </summary>
    public interface IComputeAllComputationTrigger : IComputationTrigger
    {
    }
}
