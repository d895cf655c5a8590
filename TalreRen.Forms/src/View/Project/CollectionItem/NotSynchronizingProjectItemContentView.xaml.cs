/*
 * Defines a Xamarin.Forms content view that builds its children from its XAML markup when
 * constructed and exposes a bindable height value that bindings can set.
 */
using Xamarin.Forms;

namespace TalreRen.Forms.View.Project.CollectionItem {
    public partial class NotSynchronizingProjectItemContentView : ContentView {
        #region Bindable Properties
        /// <summary>
        /// Registered with OneWay mode, so by default a binding pushes the source value into this
        /// view but never writes changes back.
        /// </summary>
        public static BindableProperty ProjectItemHeightProperty =
            BindableProperty.Create(nameof(ProjectItemHeight), typeof(double), typeof(NotSynchronizingProjectItemContentView), null, BindingMode.OneWay);

        public double ProjectItemHeight {
            get => (double) GetValue(ProjectItemHeightProperty);
            set => SetValue(ProjectItemHeightProperty, value);
        }

        #endregion

        public NotSynchronizingProjectItemContentView() {
            // Loads the companion XAML, building the view's child elements.
            InitializeComponent();
        }
    }
}
