namespace Presentation.ViewModel.Issue.History
{
    /// <summary>
    /// A text shown in a history snapshot, flagged when it changed in that snapshot.
    /// </summary>
    public interface ITextState : IState<string>
    {
    }
}
