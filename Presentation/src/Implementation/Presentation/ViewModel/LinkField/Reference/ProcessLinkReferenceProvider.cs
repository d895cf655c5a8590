/*
 * Supplies the link references of one process by forwarding to the link field service for the
 * process bound at construction, so consumers only depend on the provider interface.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Process;
using Business.Contract.Service.LinkField;
using Common.Extension;
using Presentation.ViewModel.LinkField.Reference;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Reference
{
    public class ProcessLinkReferenceProvider : ILinkReferenceProvider
    {
        private readonly ILinkFieldService _linkFieldService;

        /// <summary>
        /// Fixed at construction; every GetLinkReferences call asks about this same process.
        /// </summary>
        private readonly IProcess _process;

        public ProcessLinkReferenceProvider(
            ILinkFieldService linkFieldService,
            IProcess process)
        {
            _linkFieldService = linkFieldService;
            _process = process;
        }
        
        public IObservable<IEnumerable<ILinkReference>?> GetLinkReferences()
        {
            // The service's observable is returned as is, including null sequences.
            return _linkFieldService.GetLinkReferences(_process);
        }
    }
}
