/*
 * Declares the view's item height as a bindable property with a default of 200, the constructor
 * that builds the view from its XAML, and the parent list that step markers search for resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Project.CollectionItem
{
    [XamlFilePath("View/Project/CollectionItem/SynchronizingProjectItemContentView.xaml")]
    public partial class SynchronizingProjectItemContentView : ContentView
    {
        /// <summary>
        /// The default is written as 200.0 so that it matches the property's double type. Until a
        /// value is set or bound, the height reads as 200.
        /// </summary>
        public static BindableProperty ProjectItemHeightProperty = BindableProperty.Create(nameof(ProjectItemHeight), typeof(double), typeof(SynchronizingProjectItemContentView), 200.0);
        public SynchronizingProjectItemContentView()
        {
            InitializeComponent();
        }

        private SynchronizingProjectItemContentView This_SynchronizingProjectItemContentView;

        /// <summary>
        /// Loads a step marker; resources are looked up through the parents it is given.
        /// </summary>
        private sealed partial class StepMarkerTemplate
        {
            /// <summary>
            /// FindStaticResource walks this array from first to last, so an earlier entry wins
            /// when a key appears more than once.
            /// </summary>
            internal object[] parentValues;
        }

        public double ProjectItemHeight
        {
            get => (double)GetValue(ProjectItemHeightProperty);
            set => SetValue(ProjectItemHeightProperty, value);
        }
    }
}
