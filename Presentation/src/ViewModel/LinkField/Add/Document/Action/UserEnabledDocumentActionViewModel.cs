/*
 * Wraps a document action whose on/off state the user may toggle, exposing that state as a
 * bindable IsEnabled property. The state starts from the action's default, and a command taking a
 * bool writes the new value, enabled only while the action reports that the user can change it.
 */
using System;
using System.Reactive;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.LinkField.Add.Document.Action
{
    public class UserEnabledDocumentActionViewModel : BaseDocumentActionViewModel
    {
        private readonly IUserEnabledDocumentAction _userEnabledDocumentAction;
        private readonly ReactiveCommand<bool, Unit> _setIsEnabledCommand;

        [Reactive] public bool IsEnabled { get; private set; }
        public ReactiveCommand<bool, Unit> SetIsEnabledCommand => _setIsEnabledCommand;

        public UserEnabledDocumentActionViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IObservable<IDocumentFile> documentFileObservable,
            IObserver<IDocumentFile> documentFileObserver,
            IUserEnabledDocumentAction documentAction)
            : base(logger, schedulerProvider, eventTracker, errorTracker, documentFileObservable, documentFileObserver, documentAction)
        {
            documentAction.AssertNotNull(nameof(documentAction));

            _userEnabledDocumentAction = documentAction;

            // Seeded before the command is built, so the first value a view sees is the action's
            // default rather than false.
            IsEnabled = _userEnabledDocumentAction.IsEnabledByDefault;

            // The command sets IsEnabled to its argument, so executing it with true or false sets
            // the state directly; its can-execute follows CanUserChangeValue on the wrapped action
            // through WhenAnyValue.
            _setIsEnabledCommand = ReactiveCommand.Create<bool>(
                isEnabled => IsEnabled = isEnabled,
                this.WhenAnyValue(x => x._userEnabledDocumentAction.CanUserChangeValue));
        }
    }
}
