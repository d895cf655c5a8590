/*
 * Contract reporting NFC support, the enabled state as an observable, and tags read as an
 * observable sequence.
 */
using System;

namespace ApplicationService.Contract.Media.NFC
{
    public interface INFCScanningService
    {
        bool IsSupported { get; }

        IObservable<bool> IsEnabled { get; }

        IObservable<INFCTag> ReadNFCTags(NFCScanningConfiguration configuration);
    }
}
