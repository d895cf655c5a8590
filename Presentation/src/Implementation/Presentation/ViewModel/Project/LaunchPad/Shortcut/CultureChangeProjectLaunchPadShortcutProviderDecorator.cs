/*
 * Wraps another shortcut provider so its shortcuts are provided again whenever the current culture
 * changes. On every culture value it checks that the requested user is the logged-in user. If so
 * it subscribes to the inner provider; if not it yields nothing. Switch keeps only the
 * subscription for the latest culture.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Common.Extension;
using Presentation.Contract.Manager;
using Presentation.ViewModel.Project.LaunchPad;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Shortcut
{
    /// <summary>
    /// Describes an <see cref="IProjectLaunchPadShortcutProvider"/> that reacts to culture changes.
    /// </summary>
    public class CultureChangeProjectLaunchPadShortcutProviderDecorator : IProjectLaunchPadShortcutProvider
    {
        private readonly IProjectLaunchPadShortcutProvider _innerProvider;
        private readonly ICultureManager                   _cultureManager;
        private readonly IUserManager                      _userManager;

        public CultureChangeProjectLaunchPadShortcutProviderDecorator(
            IProjectLaunchPadShortcutProvider innerProvider,
            ICultureManager cultureManager,
            IUserManager userManager
        )
        {
            innerProvider.AssertNotNull(nameof(innerProvider));
            cultureManager.AssertNotNull(nameof(cultureManager));
            userManager.AssertNotNull(nameof(userManager));

            _innerProvider = innerProvider;
            _cultureManager = cultureManager;
            _userManager = userManager;
        }

        /// <inheritdoc />
        public IObservable<IEnumerable<ShortcutItemViewModel>> ObserveShortcuts(
            IUser user, IProject project, IObservable<bool> observationCanBeSuspended = null
        )
        {
            // WhenAnyValue emits the current culture on subscription, so shortcuts are provided
            // right away and then again on each change. Switch disposes the previous inner
            // subscription, so lists built under an older culture stop arriving.
            return _cultureManager.WhenAnyValue(m => m.CurrentCulture).Select(_ =>
            {
                // Only re-provide the shortcuts if the user is the logged user
                if (_userManager.LoggedInUser?.Id != user.Id)
                {
                    // Observable.Empty completes at once. Inside Switch that only ends the inner
                    // stream, so nothing new is emitted for this culture value and the outer
                    // subscription keeps running.
                    return Observable.Empty<IEnumerable<ShortcutItemViewModel>>();
                }

                // The same arguments, including observationCanBeSuspended, are passed through
                // unchanged on every re-subscription.
                return _innerProvider.ObserveShortcuts(user, project, observationCanBeSuspended);
            }).Switch();
        }
    }
}
