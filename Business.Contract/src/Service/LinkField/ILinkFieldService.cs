using Business.Contract.Model.Form;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Process;
using Common.Collection;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.LinkField
{
    /// <summary>
    ///     Service enabling interaction with Link fields.
    /// </summary>
    public interface ILinkFieldService
    {
        #region Aggregated Link

        /// <summary>
        ///     Get Aggregated Link associated with the given issue.
        /// </summary>
        Task GetAggregatedLinkAsync(IIssue issue, out DisposableObservable<IAggregatedLink> aggObservable);

        /// <summary>
        ///     Get Aggregated Link associated with the given process.
        /// </summary>
        Task GetAggregatedLinkAsync(IProcess process, out DisposableObservable<IAggregatedLink> aggObservable);

        /// <summary>
        ///     Get Aggregated Link associated with the given form.
        /// </summary>
        Task GetAggregatedLinkAsync(IForm form, out DisposableObservable<IAggregatedLink> aggObservable);

        #endregion

        /// <summary>
        ///     Determine if a Link field with a value of the given Issue exists.
        /// </summary>
        Task<bool> HasBeenReferencedByALinkAsync(IIssue issue);

        /// <summary>
        ///     Observable that provides a Sequence of the links associated with the given Issue.
        ///     The ILinkReference conveys information about the Issue Drawing or Location.
        /// </summary>
        IObservable<IEnumerable<ILinkReference>> GetLinkReferences(IIssue issue);

        /// <summary>
        ///     Observable that provides a Sequence of the links associated with the given Process.
        ///     The ILinkReference conveys information about the Process Drawing or Location.
        /// </summary>
        IObservable<IEnumerable<ILinkReference>> GetLinkReferences(IProcess process);

        /// <summary>
        ///     Determine if a Link field with a value of the given Process exists.
        /// </summary>
        Task<bool> HasBeenReferencedByALinkAsync(IProcess process);
    }
}
