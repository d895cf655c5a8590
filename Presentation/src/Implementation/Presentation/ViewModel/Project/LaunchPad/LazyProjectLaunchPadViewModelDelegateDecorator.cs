/*
 * Postpones creating the real launch pad delegate until one of its observation methods is first
 * called, then forwards every call with unchanged arguments. All three methods share the one Lazy,
 * so whichever is called first triggers creation and the others reuse that same instance.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Common.Extension;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Project.LaunchPad;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;

namespace Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad
{
    public class LazyProjectLaunchPadViewModelDelegateDecorator : IProjectLaunchPadViewModelDelegate
    {
        private readonly Lazy<IProjectLaunchPadViewModelDelegate> _lazyInnerDelegate;

        public LazyProjectLaunchPadViewModelDelegateDecorator(Lazy<IProjectLaunchPadViewModelDelegate> lazyInnerDelegate)
        {
            lazyInnerDelegate.AssertNotNull(nameof(lazyInnerDelegate));

            _lazyInnerDelegate = lazyInnerDelegate;
        }

        /// <summary>
        /// Reading Value here builds the inner delegate synchronously on the calling thread if it
        /// does not exist yet. The first call can therefore take as long as that construction, and
        /// any exception it raises reaches this caller rather than the returned observable.
        /// </summary>
        public IObservable<IEnumerable<FeatureGroupViewModel>> ObserveFeatureGroups(IUser user, IProject project, IObservable<bool>? observationCanBeSuspended = null)
        {
            return _lazyInnerDelegate.Value.ObserveFeatureGroups(user, project, observationCanBeSuspended);
        }

        public IObservable<IEnumerable<InformativeMessage>> ObserveInformativeMessages(IUser user, IProject project, IObservable<bool>? observationCanBeSuspended = null)
        {
            return _lazyInnerDelegate.Value.ObserveInformativeMessages(user, project, observationCanBeSuspended);
        }

        public IObservable<IEnumerable<ShortcutItemViewModel>> ObserveShortcuts(IUser user, IProject project, IObservable<bool>? observationCanBeSuspended = null)
        {
            return _lazyInnerDelegate.Value.ObserveShortcuts(user, project, observationCanBeSuspended);
        }
    }
}
