/*
 * Takes a stream of add-issue status states and a stream of mandatory field-template sets, and
 * returns a bool? stream. Because the result is nullable, it can report a third outcome besides
 * true and false.
 */
namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit
{
    using System;
    using System.Collections.Generic;

    using global::Business.Contract.Model.Issue.Field;

    using global::Presentation.ViewModel.Issue;

    public interface IMandatoryFieldFilledInEvaluator
    {
        IObservable<bool?> ObserveAllMandatoryFilledAreFilledIn(IObservable<IAddIssueStatusState> stateObservable, IObservable<IEnumerable<IIssueFieldTemplate>> mandatoryFieldTemplates);
    }
}
