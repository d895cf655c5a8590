namespace TalreRen.Forms.View.UnifiedSearch.FieldData.Form
{
    using Base;

    using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form;

    using Xamarin.Forms.Xaml;

    [XamlFilePath("View/UnifiedSearch/FieldData/Form/FormFieldTemplatePickerPopupPage.xaml")]
    public partial class FormFieldTemplatePickerPopupPage : BasePopupPage<FormFieldTemplatePickerViewModel>
    {
    }
}
