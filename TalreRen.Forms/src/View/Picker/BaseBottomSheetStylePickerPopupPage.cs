/*
 * Turns a picker popup into a bottom sheet that slides in from and out to the bottom edge. It
 * wraps the subclass's picking view in a bottom-sheet content view and hands that view's search
 * bar to the base page.
 */
using Presentation.ViewModel.Picker;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using XFDevice = Xamarin.Forms.Device;


namespace TalreRen.Forms.View.Picker {
    public abstract class BaseBottomSheetStylePickerPopupPage<TPickerViewModel, TPickingContentView, TValue>
        : BasePickerPopupPage<TPickerViewModel, TPickingContentView, TValue>
        where TPickerViewModel : BasePickerViewModel<TValue> where TPickingContentView : Xamarin.Forms.View {
        public BaseBottomSheetStylePickerPopupPage() {
            // A default Thickness is zero on every side, so the sheet reaches the screen edges.
            PopupContentMargin = default(Thickness);
            // System padding is applied on every platform except iOS.
            HasSystemPadding =  XFDevice.RuntimePlatform != "iOS";
            Animation = new MoveAnimation(MoveAnimationOptions.Bottom, MoveAnimationOptions.Bottom);
        }

        protected override Xamarin.Forms.View CreateContentView() {
            var view = new BasePickerBottomSheetStylePopupContentView() {PickerInnerView = CreatePickingContentView()};
            SearchBar = view.SearchBar;
            return view;
        }
    }
}
