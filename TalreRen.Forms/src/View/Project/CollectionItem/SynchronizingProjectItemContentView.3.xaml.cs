/*
 * Adds a two-way bindable height to this partial content view, so a parent binding can set the
 * value and changes made here flow back to the bound source.
 */
using Xamarin.Forms;

namespace TalreRen.Forms.View.Project.CollectionItem
{
    public partial class SynchronizingProjectItemContentView : ContentView
    {
        /// <summary>
        /// Reads and writes go through the bindable property store rather than a field, so bound
        /// values and local assignments share the same storage.
        /// </summary>
        public double ProjectItemHeight { get => (double)GetValue(ProjectItemHeightProperty); set => SetValue(ProjectItemHeightProperty, value); }

        /// <summary>
        ///     Provide the bindable project item height property
        /// </summary>
        public static BindableProperty ProjectItemHeightProperty =
            BindableProperty.Create(nameof(ProjectItemHeight), typeof(double),
                typeof(SynchronizingProjectItemContentView), null,
                BindingMode.TwoWay);
    }
}
