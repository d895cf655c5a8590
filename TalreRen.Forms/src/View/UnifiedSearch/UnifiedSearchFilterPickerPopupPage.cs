/*
 * Specializes the generic picker popup page for unified search filter options by supplying a
 * filter picker content view as its picking content.
 */
using Presentation.ViewModel.Picker;
using Presentation.ViewModel.UnifiedSearch;
using TalreRen.Forms.View.Picker;
using Xamarin.Forms;

namespace TalreRen.Forms.View.UnifiedSearch
{
    public class UnifiedSearchFilterPickerPopupPage :
        BasePickerPopupPage<PickerViewModel<UnifiedSearchFilterOption>, UnifiedSearchFilterPickerContentView, UnifiedSearchFilterOption>
    {
        /// <summary>
        /// Builds a new content view on each call; this page caches no instance.
        /// </summary>
        protected override UnifiedSearchFilterPickerContentView CreatePickingContentView() =>
            new UnifiedSearchFilterPickerContentView();

        public UnifiedSearchFilterPickerPopupPage() : base() { }
    }
}
