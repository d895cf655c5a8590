/*
 * Wraps another feature group provider so that its groups are observed again whenever the current
 * culture changes. Each culture value, including the one present at subscription, is mapped to the
 * inner provider's stream for the given user and project. Switch then drops the previous inner
 * subscription in favour of the new one.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Manager;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Feature
{
    public class CultureChangeProjectLaunchPadFeatureGroupProviderDecorator : IProjectLaunchPadFeatureGroupProvider
    {
        private readonly IProjectLaunchPadFeatureGroupProvider _innerProvider;
        private readonly ICultureManager _cultureManager;
        private readonly IUserManager _userManager;


        public CultureChangeProjectLaunchPadFeatureGroupProviderDecorator(IProjectLaunchPadFeatureGroupProvider innerProvider,
            ICultureManager cultureManager,
            IUserManager userManager)
        {
            innerProvider.AssertNotNull(nameof(innerProvider));
            cultureManager.AssertNotNull(nameof(cultureManager));
            userManager.AssertNotNull(nameof(userManager));
            
            
            _innerProvider = innerProvider;
            _cultureManager = cultureManager;
            _userManager = userManager;
        }
        
        public IObservable<IEnumerable<FeatureGroupViewModel>> ObserveFeatureGroups(IUser user, IProject project,
            IObservable<bool> observationCanBeSuspended = null)
        {
            return _cultureManager.WhenAnyValue(m => m.CurrentCulture)
                .Select(_ =>
                {
                    // When the requested user is not the logged-in one, nothing is emitted for
                    // this culture value. Switch still disposes the earlier inner stream, so
                    // groups stop updating until a later culture change finds the users matching
                    // again.
                    if (_userManager.LoggedInUser?.Id != user.Id)
                    {
                        return Observable.Empty<IEnumerable<FeatureGroupViewModel>>();
                    }
                    
                    return _innerProvider.ObserveFeatureGroups(user, project, observationCanBeSuspended);
                })
                .Switch();
        }
    }
}
