/*
 * Pairs a value of type TSateValue with whether it is a new change.
 */
namespace Presentation.ViewModel.Issue.History
{
    public interface IState<TSateValue>
    {
        TSateValue Value { get; }
        bool IsNewChange { get; }
    }
}
