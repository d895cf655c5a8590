/*
 * Supplies the link references of one issue by forwarding to the link field service for the issue
 * bound at construction, so consumers only depend on the provider interface.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Issue;
using Business.Contract.Service.LinkField;
using Common.Extension;
using Presentation.ViewModel.LinkField.Reference;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Reference
{
    public class IssueLinkReferenceProvider : ILinkReferenceProvider
    {
        private readonly ILinkFieldService _linkFieldService;
        /// <summary>
        /// Fixed at construction; every GetLinkReferences call asks about this same issue.
        /// </summary>
        private readonly IIssue _issue;

        public IssueLinkReferenceProvider(
            ILinkFieldService linkFieldService,
            IIssue issue)
        {
            _linkFieldService = linkFieldService;
            _issue = issue;
        }
        
        public IObservable<IEnumerable<ILinkReference>?> GetLinkReferences()
        {
            // The service's observable is returned as is, including null sequences.
            return _linkFieldService.GetLinkReferences(_issue);
        }
    }
}
