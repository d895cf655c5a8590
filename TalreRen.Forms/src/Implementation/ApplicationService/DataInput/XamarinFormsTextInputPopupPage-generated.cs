namespace TalreRen.Forms.Implementation.ApplicationService.DataInput {
    using TalreRen.Forms.View.Base;
    
    
    public partial class XamarinFormsTextInputPopupPage : BasePopupPage, global::ApplicationService.Xamarin.Forms.DataInput.ITextInputControl {
    }
}
namespace TalreRen.Forms.Implementation.ApplicationService.DataInput {
    
    
    public partial class XamarinFormsTextInputPopupPage : global::ApplicationService.Xamarin.Forms.DataInput.IInputControl<global::ApplicationService.Contract.DataInput.TextInputConfiguration, global::ApplicationService.Contract.DataInput.ITextInputResult> {
    }
}
