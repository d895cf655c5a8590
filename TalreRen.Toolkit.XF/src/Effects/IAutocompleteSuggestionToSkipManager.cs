using System;
using System.Collections.Generic;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// Names the suggestions not to offer again, and tells when they change.
    /// </summary>
    public interface IAutocompleteSuggestionToSkipManager
    {
        event EventHandler SuggestionsNeedToBeRefreshed;

        IEnumerable<object> GetSuggestionsToSkip();
    }
}
