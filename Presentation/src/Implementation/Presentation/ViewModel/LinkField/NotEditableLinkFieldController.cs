/*
 * Link field controller for fields that cannot be edited. Its linking-event stream emits nothing,
 * and every link or unlink request throws instead of returning a task. Callers that only subscribe
 * to events therefore work normally, while any attempt to change the links fails at once.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Document;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Process;
using Presentation.ViewModel.LinkField;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField
{
    public class NotEditableLinkFieldController : ILinkFieldController
    {
        /// <summary>
        /// Observable.Never neither emits nor completes, so subscribers wait forever without
        /// receiving a linking event.
        /// </summary>
        public IObservable<LinkingEvent> LinkingEvents => Observable.Never<LinkingEvent>();

        public Task LinkIssuesAsync(IEnumerable<IIssue>? issues)
        {
            // The method is not async, so the exception is raised synchronously at the call rather
            // than through a faulted Task that the caller would have to await.
            throw new Exception("Impossible to link issues to that non editable link field");
        }

        public Task LinkProcessesAsync(IEnumerable<IProcess>? processes)
        {
            throw new Exception("Impossible to link processes to that non editable link field");
        }

        public Task UnlinkDocumentsAsync(IEnumerable<ILinkedDocument> documents)
        {
            throw new Exception("Impossible to unlink documents to that non editable link field");
        }

        public Task UnlinkIssuesAsync(IEnumerable<IIssue> issues)
        {
            throw new Exception("Impossible to unlink issues to that non editable link field");
        }

        public Task UnlinkProcessesAsync(IEnumerable<IProcess> processes)
        {
            throw new Exception("Impossible to unlink processes to that non editable link field");
        }

        public Task LinkDocumentsAsync(IEnumerable<ILinkedDocument>? documents)
        {
            throw new Exception("Impossible to link documents to that non editable link field");
        }
    }
}
