/*
 * Code-behind for the form picker's XAML view, which is typed to FormPickerViewModel and compiled
 * to IL at build time.
 */
using Presentation.ViewModel.Picker.Form;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Picker.Form;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FormPickerContentView : Base.BaseContentView<FormPickerViewModel>
{
    public FormPickerContentView()
    {
        // Builds the element tree declared in XAML; named children are null until this runs.
        InitializeComponent();
    }
}
