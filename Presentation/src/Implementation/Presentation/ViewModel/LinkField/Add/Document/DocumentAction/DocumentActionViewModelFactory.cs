/*
 * Wraps a document action in the view model that matches its kind, using two injected delegates.
 * Each delegate receives the action along with the observable and observer of document files given
 * by the caller, and these are passed on unchanged. User-enabled actions and user-interaction
 * actions are the only supported kinds; any other action type raises an exception.
 */
using Common.Extension;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;
using System;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction
{
    public class DocumentActionViewModelFactory
    {
        /// <summary>
        /// Builds view models for user-enabled actions, whose IsEnabled flag decides in
        /// DocumentLinker whether the action runs on save.
        /// </summary>
        private readonly Func<IUserEnabledDocumentAction, IObservable<IDocumentFile>, IObserver<IDocumentFile>, UserEnabledDocumentActionViewModel> _userEnabledDocumentActionViewModelFactory;
        private readonly Func<IUserInteractionDocumentAction, IObservable<IDocumentFile>, IObserver<IDocumentFile>, UserInteractionDocumentActionViewModel> _userInteractionDocumentActionViewModelFactory;

        public DocumentActionViewModelFactory(
            Func<IUserEnabledDocumentAction, IObservable<IDocumentFile>, IObserver<IDocumentFile>, UserEnabledDocumentActionViewModel> userEnabledDocumentActionViewModelFactory,
            Func<IUserInteractionDocumentAction, IObservable<IDocumentFile>, IObserver<IDocumentFile>, UserInteractionDocumentActionViewModel> userInteractionDocumentActionViewModelFactory)
        {
            userEnabledDocumentActionViewModelFactory.AssertNotNull(nameof(userEnabledDocumentActionViewModelFactory));
            userInteractionDocumentActionViewModelFactory.AssertNotNull(nameof(userInteractionDocumentActionViewModelFactory));

            _userEnabledDocumentActionViewModelFactory = userEnabledDocumentActionViewModelFactory;
            _userInteractionDocumentActionViewModelFactory = userInteractionDocumentActionViewModelFactory;
        }

        public BaseDocumentActionViewModel Create(IDocumentAction action, IObservable<IDocumentFile> documentFileObservable, IObserver<IDocumentFile> documentFileObserver)
        {
            action.AssertNotNull(nameof(action));

            // This check comes first, so an action that implements both interfaces gets the
            // user-enabled view model.
            if (action is IUserEnabledDocumentAction userEnabledDocumentAction)
            {
                return _userEnabledDocumentActionViewModelFactory(userEnabledDocumentAction, documentFileObservable, documentFileObserver);
            }

            if (action is IUserInteractionDocumentAction userInteractionDocumentAction)
            {
                return _userInteractionDocumentActionViewModelFactory(userInteractionDocumentAction, documentFileObservable, documentFileObserver);
            }

            // Reached for an action that implements neither interface; the message names its
            // runtime type.
            throw new Exception($"Unsuported action {action.GetType().Name}");
        }
    }
}
