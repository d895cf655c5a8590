using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Project.CollectionItem
{
    [XamlFilePath("View/Project/CollectionItem/SynchronizingProjectItemContentView.xaml")]
    public partial class SynchronizingProjectItemContentView : ContentView
    {
        public static BindableProperty ProjectItemHeightProperty = BindableProperty.Create(nameof(ProjectItemHeight), typeof(double), typeof(ProjectItemContentView), 200.0);
        public SynchronizingProjectItemContentView()
        {
            InitializeComponent();
        }

        public double ProjectItemHeight
        {
            get => (double)GetValue(ProjectItemHeightProperty);
            set => SetValue(ProjectItemHeightProperty, value);
        }
    }
}
