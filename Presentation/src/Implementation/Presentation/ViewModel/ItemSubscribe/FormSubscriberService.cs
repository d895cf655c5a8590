/*
 * Lets the subscribe view model add subscribers to, and watch the subscribers of, the form held in
 * the injected form context. Both operations forward to the business form subscriber service with
 * the form read from the context at call time. Whether subscribing is allowed is answered by the
 * form permission service for the Subscribe action, against a permission context captured and
 * scoped to the same form context for each subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Form;
using Business.Contract.Model.Permission.Form;
using Business.Contract.Model.Subscriber;
using Business.Contract.Model.User;
using Business.Contract.Service.Form;
using Business.Contract.Service.Permission.Form;
using Business.Contract.Service.Subscriber;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Contract.Helper.Permission;
using Presentation.Extension.Helper.Permission;
using Presentation.ViewModel.ItemSubscribe;

namespace Presentation.Implementation.Presentation.ViewModel.ItemSubscribe
{
    public class FormSubscriberService : IItemSubscriberService
    {
        private readonly IPermissionContextHelper _permissionContextHelper;
        /// <summary>
        /// Read at each call, so the form used is the one the context currently holds.
        /// </summary>
        private readonly IFormContext _formContext;
        private readonly IFormSubscriberService _formSubscriberService;
        private readonly IFormPermissionService _formPermissionService;

        /// <summary>
        /// Cold and per subscriber: a new permission context is captured at each subscribe, and
        /// both it and the Subscribe check are released when that subscription is disposed.
        /// </summary>
        public IObservable<bool> CanAddSubscriber => Observable.Create<bool>(obs =>
        {
            var disposable = new CompositeDisposable();
            var permissionContext = CapturePermissionContext().DisposeWith(disposable);
            _formPermissionService.IsActionAllowed(FormPermissionAction.Subscribe, permissionContext)
                .Subscribe(obs)
                .DisposeWith(disposable);

            return disposable;
        });

        public FormSubscriberService(IFormSubscriberService formSubscriberService, IFormPermissionService formPermissionService, IPermissionContextHelper permissionContextHelper, IFormContext formContext)
        {
            formSubscriberService.AssertNotNull(nameof(formSubscriberService));
            formPermissionService.AssertNotNull(nameof(formPermissionService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            formContext.AssertNotNull(nameof(formContext));
            
            _formSubscriberService = formSubscriberService;
            _formPermissionService = formPermissionService;
            _permissionContextHelper = permissionContextHelper;
            _formContext = formContext;
        }

        public async Task<IEnumerable<ISubscriber>> AddSubscribersAsync(IEnumerable<IUser> users)
        {
            // ToList materialises the users once at call time; a null sequence makes ToList throw
            // ArgumentNullException before the business service is reached.
            return await _formSubscriberService.AddSubscribersAsync(_formContext.Form, new SubscriberUpdateInfo { NewSubscribers = users.ToList() });
        }

        public IObservable<IEnumerable<ISubscriber>> ObserveSubscribers()
        {
            // Returned as is; subscribing to it is what actually starts observing the form's
            // subscribers.
            return _formSubscriberService.ObserveSubscribers(_formContext.Form);
        }

        /// <summary>
        /// The returned context is disposable and owned by the caller.
        /// </summary>
        private IConfigurableGlobalPermissionContext CapturePermissionContext()
        {
            return _permissionContextHelper.CaptureContext().WithFormContext(_formContext);
        }
    }
}
