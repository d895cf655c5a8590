/*
 * Streams the launch pad content for a user and project: informative messages, feature groups and
 * shortcuts, each as an observable of collections.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;

namespace Presentation.ViewModel.Project.LaunchPad
{
    /// <summary>
    /// The event that is triggered for the launch pad UI element.
    /// </summary>
    public interface IProjectLaunchPadViewModelDelegate
    {
        /// <summary>
        /// All three methods take the same optional observable of booleans, which is null when the
        /// caller omits it.
        /// </summary>
        IObservable<IEnumerable<InformativeMessage>>
            ObserveInformativeMessages(
                IUser user,
                IProject project,
                IObservable<bool> observationCanBeSuspended = null);

        IObservable<IEnumerable<FeatureGroupViewModel>>
            ObserveFeatureGroups(
                IUser user,
                IProject project,
                IObservable<bool> observationCanBeSuspended = null);

        IObservable<IEnumerable<ShortcutItemViewModel>>
            ObserveShortcuts(
                IUser user,
                IProject project,
                IObservable<bool> observationCanBeSuspended = null);
    }
}
