/*
 * Links and unlinks issues, processes and documents on a link field, with one asynchronous call
 * per kind and direction, and exposes the resulting linking events as an observable stream for
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Document;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Process;

namespace Presentation.ViewModel.LinkField
{
    public interface ILinkFieldController
    {
        IObservable<LinkingEvent> LinkingEvents { get; }

        Task LinkIssuesAsync(IEnumerable<IIssue> issues);

        Task LinkProcessesAsync(IEnumerable<IProcess> processes);

        Task LinkDocumentsAsync(IEnumerable<ILinkedDocument> documents);

        Task UnlinkIssuesAsync(IEnumerable<IIssue> issues);

        Task UnlinkProcessesAsync(IEnumerable<IProcess> processes);

        Task UnlinkDocumentsAsync(IEnumerable<ILinkedDocument> documents);
    }
}
