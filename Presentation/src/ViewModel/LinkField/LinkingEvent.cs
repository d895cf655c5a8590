/*
 * Describes one linking action together with the issues, processes and documents it concerns, and
 * can be built only through From.
 */
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Model.Document;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Process;

namespace Presentation.ViewModel.LinkField
{
    public readonly struct LinkingEvent
    {
        private LinkingEvent(
            LinkingAction action,
            IEnumerable<IIssue> issues,
            IEnumerable<IProcess> processes,
            IEnumerable<ILinkedDocument> documents)
        {
            Action = action;
            Issues = issues;
            Processes = processes;
            Documents = documents;
        }

        public LinkingAction Action { get; }

        public IEnumerable<IIssue> Issues { get; }

        public IEnumerable<IProcess> Processes { get; }

        public IEnumerable<ILinkedDocument> Documents { get; }

        /// <summary>
        /// Each omitted or null sequence becomes empty, so readers can enumerate all three without
        /// null checks. For example, From(action, issues: list) gives Issues that list while
        /// Processes and Documents are empty sequences. The sequences are stored as passed, so a
        /// lazy one is evaluated again on each enumeration.
        /// </summary>
        public static LinkingEvent From(LinkingAction action,
            IEnumerable<IIssue>? issues = default,
            IEnumerable<IProcess>? processes = default,
            IEnumerable<ILinkedDocument>? documents = default)
        {
            return new LinkingEvent(action, issues ?? Enumerable.Empty<IIssue>(),
                processes ?? Enumerable.Empty<IProcess>(), documents ?? Enumerable.Empty<ILinkedDocument>());
        }
    }
}
