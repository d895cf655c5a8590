/*
 * Supplies the operator picker popup for field-data search filters by pairing the generic grouped
 * picker popup base with a dedicated content view.
 */
using Presentation.ViewModel.Picker;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using TalreRen.Forms.View.Picker;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData
{
    public class FieldDataOperatorPickerPopupPage : BasePickerPopupPage<GroupedPickerViewModel<FieldDataOperatorViewModel>, FieldDataOperatorPickerContentView, FieldDataOperatorViewModel>
    {
        /// <summary>
        /// Each call returns a new content view instance.
        /// </summary>
        protected override FieldDataOperatorPickerContentView CreatePickingContentView()
        {
            return new FieldDataOperatorPickerContentView();
        }
    }
}
