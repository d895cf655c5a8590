/*
 * Builds the launch-pad message stream that warns a user who belongs to no team. Each subscription
 * first gets an empty message list, then the user's teams are fetched asynchronously and a second
 * list follows: one warning when there are no teams, empty otherwise. Errors from the lookup reach
 * the subscriber's error channel.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.User;
using Common.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Message
{
    public class UserHasNoTeamProjectLaunchPadInformativeMessageFactory : BaseProjectLaunchPadInformativeMessageFactory
    {
        private readonly IUserService _userService;

        public UserHasNoTeamProjectLaunchPadInformativeMessageFactory(IUserService userService)
        {
            userService.AssertNotNull(nameof(userService));
            _userService = userService;
        }

        protected override IObservable<IEnumerable<InformativeMessage>> CreateObservableInformativeMessages(
            IUser user,
            IProject project,
            IObservable<bool> observationCanBeSuspended = null)
        {
            // Observable.Create runs this body once per subscriber, so every subscription triggers
            // its own team lookup.
            return Observable.Create<IEnumerable<InformativeMessage>>(obs =>
            {
                var d = new CompositeDisposable();

                // The empty list gives subscribers a value at once, before the asynchronous lookup
                // finishes.
                obs.OnNext(Enumerable.Empty<InformativeMessage>());

                // Get all the teams linked to the user
                _userService.GetUserTeamsAsync(user)
                    .ToObservable()
                    .Subscribe(teams =>
                    {
                        // Zero teams yields a one-element warning array; one or more teams yields
                        // an empty list, clearing any shown warning.
                        if (teams.Any() == false)
                        {
                            obs.OnNext(new[] { CreateUserHasNoTeamInformativeMessage() });
                        }
                        else
                        {
                            obs.OnNext(Enumerable.Empty<InformativeMessage>());
                        }
                    }, obs.OnError)
                        .DisposeWith(d);

                // Disposing the returned composite tears down the subscription to the team lookup.
                return d;
            });
        }

        private InformativeMessage CreateUserHasNoTeamInformativeMessage()
        {
            return InformativeMessage.Warning(Strings.ProjectLaunchPadUserDoNotBelongToATeamWarningMessage, null, default);
        }
    }
}
