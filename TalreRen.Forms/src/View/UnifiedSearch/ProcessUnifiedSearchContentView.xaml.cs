/*
 * Code-behind whose constructor just builds the controls declared in its compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ProcessUnifiedSearchContentView
{
    public ProcessUnifiedSearchContentView()
    {
        this.InitializeComponent();
    }
}
