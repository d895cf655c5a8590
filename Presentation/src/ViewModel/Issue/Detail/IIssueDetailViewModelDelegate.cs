/*
 * Streams the issue detail field view models for an issue context. Each emitted value is a whole
 * sequence of field view models, not a single field.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Common;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Service.Issue;
using Presentation.Contract.Context;
using Presentation.ViewModel.Issue.Detail.Field;

namespace Presentation.ViewModel.Issue.Detail
{
    public interface IIssueDetailViewModelDelegate
    {
        IObservable<IEnumerable<BaseIssueDetailFieldViewModel>> ObserveIssueDetailFieldViewModels(IIssueContext issueContext);
    }
}
