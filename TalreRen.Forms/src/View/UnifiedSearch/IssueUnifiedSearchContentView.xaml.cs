/*
 * Code-behind for a XAML content view compiled to IL at build time.
 */
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class IssueUnifiedSearchContentView
{
    public IssueUnifiedSearchContentView()
    {
        this.InitializeComponent();
    }
}
