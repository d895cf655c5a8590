using System;
using System.Collections;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// View that lists autocomplete suggestions and reports the picked one.
    /// </summary>
    public interface IAutocompleteSuggestionView
    {
        event EventHandler ShouldHideSuggestions;

        event EventHandler<object> ItemSelected;

        View View { get; }

        void UpdateSuggestions(IEnumerable suggestions);
    }
}
