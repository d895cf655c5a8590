/*
 * Code-behind for a XAML-defined view that adds no logic; constructing it builds the layout from
 * XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Controls.Location.Form.View.PointSelection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointSelectorContentView
    {
        public PointSelectorContentView() {
            InitializeComponent();
        }
    }
}
