/*
 * Exposes link references as an observable stream of collections.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Service.LinkField;

namespace Presentation.ViewModel.LinkField.Reference
{
    public interface ILinkReferenceProvider
    {
        IObservable<IEnumerable<ILinkReference>> GetLinkReferences();
    }
}
