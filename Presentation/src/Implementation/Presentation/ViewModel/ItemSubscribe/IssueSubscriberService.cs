/*
 * Lets the subscribe view model add subscribers to, and watch the subscribers of, the issue held
 * in the injected issue context. Both calls forward to the business issue subscriber service with
 * the issue read from the context when each call is made. Permission to subscribe comes from the
 * issue permission service for the Subscribe action, checked against a context captured and scoped
 * to that issue context anew for every subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Permission.Issue;
using Business.Contract.Model.Subscriber;
using Business.Contract.Model.User;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Permission.Issue;
using Business.Contract.Service.Subscriber;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Contract.Helper.Permission;
using Presentation.Extension.Helper.Permission;
using Presentation.ViewModel.ItemSubscribe;

namespace Presentation.Implementation.Presentation.ViewModel.ItemSubscribe
{
    public class IssueSubscriberService : IItemSubscriberService
    {
        private readonly IPermissionContextHelper _permissionContextHelper;
        /// <summary>
        /// Read on each call instead of being copied at construction.
        /// </summary>
        private readonly IIssueContext _issueContext;
        private readonly IIssueSubscriberService _issueSubscriberService;
        private readonly IIssuePermissionService _issuePermissionService;

        /// <summary>
        /// Nothing runs until subscription; each subscriber then gets its own captured context and
        /// its own Subscribe check, both tied to the returned disposable.
        /// </summary>
        public IObservable<bool> CanAddSubscriber => Observable.Create<bool>(obs =>
        {
            var disposable = new CompositeDisposable();
            var permissionContext = CapturePermissionContext().DisposeWith(disposable);
            _issuePermissionService.IsActionAllowed(IssuePermissionAction.Subscribe, permissionContext)
                .Subscribe(obs)
                .DisposeWith(disposable);

            return disposable;
        });

        public IssueSubscriberService(IIssueSubscriberService issueSubscriberService, IIssuePermissionService issuePermissionService, IPermissionContextHelper permissionContextHelper, IIssueContext issueContext)
        {
            issueSubscriberService.AssertNotNull(nameof(issueSubscriberService));
            issuePermissionService.AssertNotNull(nameof(issuePermissionService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            issueContext.AssertNotNull(nameof(issueContext));
            
            _issueSubscriberService = issueSubscriberService;
            _issuePermissionService = issuePermissionService;
            _permissionContextHelper = permissionContextHelper;
            _issueContext = issueContext;
        }

        public async Task<IEnumerable<ISubscriber>> AddSubscribersAsync(IEnumerable<IUser> users)
        {
            // The users are copied into a list once here, so a lazily built sequence is enumerated
            // only at this point; a null sequence throws ArgumentNullException from ToList.
            return await _issueSubscriberService.AddSubscribersAsync(_issueContext.Issue, new SubscriberUpdateInfo { NewSubscribers = users.ToList() });
        }

        public IObservable<IEnumerable<ISubscriber>> ObserveSubscribers()
        {
            // Passed through unchanged; observing begins only when the caller subscribes.
            return _issueSubscriberService.ObserveSubscribers(_issueContext.Issue);
        }

        /// <summary>
        /// Captures the global context and scopes it to the issue; the caller must dispose what is
        /// returned.
        /// </summary>
        private IConfigurableGlobalPermissionContext CapturePermissionContext()
        {
            return _permissionContextHelper.CaptureContext().WithIssueContext(_issueContext);
        }
    }
}
