/*
 * Three static helpers each turn an IResourceValueFieldViewModel into a tuple whose second item is
 * true only when its pattern matched. Without a match, they return null or false values rather
 * than throwing.
 */
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Issue.History;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TalreRen.Forms.View.Issue.History
{
    public partial class IssueAggregatedHistoryContentPage : BaseContentPage<IssueAggregatedHistoryViewModel>
    {
        /// <summary>
        /// The loader is returned only when both ResourceState and its Value are non-null, so a
        /// null view model or an empty state gives (null, false).
        /// </summary>
        private static (Func<Task<System.IO.Stream>> loadStream, bool isResourceLoaded) GetResourceLoader(IResourceValueFieldViewModel issueResourceValueViewModel)
        =>
            issueResourceValueViewModel switch
            {
                {ResourceState: {Value: { } resource}} => (resource.AsyncResourceLoader, true),
                _ => (null, false)
            };

        /// <summary>
        /// Any non-null field matches, even one whose ActionCommand is null.
        /// </summary>
        private static (ICommand command, bool) GetActionCommand(IResourceValueFieldViewModel issueResourceValueViewModel) =>
            issueResourceValueViewModel switch
            {
                { } field => (field.ActionCommand, true),
                _ => (null, false)
            };

        /// <summary>
        /// A null ResourceState gives (false, false); otherwise res carries IsNewChange.
        /// </summary>
        private static (bool res, bool isEnabled) GetRemoveMapActionButtonIsEnabled(IResourceValueFieldViewModel issueResourceValueViewModel) =>
            issueResourceValueViewModel switch
            {
                { ResourceState: { } resourceState } => (resourceState.IsNewChange, true),
                _ => (default, default)
            };
    }
}
