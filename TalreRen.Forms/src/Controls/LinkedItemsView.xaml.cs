/*
 * A Xamarin.Forms content view whose code-behind exposes two bindable integer counts that callers
 * can set or bind to.
 */
using Xamarin.Forms;

namespace TalreRen.Forms.Controls {
    public partial class LinkedItemsView : ContentView {

        public LinkedItemsView() {
            // Builds the child controls declared in this partial class's markup.
            InitializeComponent();
        }

        public int LinkedDocumentCount {
            // The cast is safe because the property is registered with type int.
            get => (int) GetValue( LinkedDocumentCountProperty );

            set => SetValue( LinkedDocumentCountProperty, value );
        }

        public int LinkedItemCount {
            get => (int) GetValue( LinkedItemCountProperty );

            set => SetValue( LinkedItemCountProperty, value );
        }

        /// <summary>
        /// With no default value or change callback given, each count starts at 0, and setting it
        /// only notifies bindings.
        /// </summary>
        public static readonly BindableProperty LinkedDocumentCountProperty =
            BindableProperty.Create( nameof(LinkedDocumentCount), typeof(int), typeof(LinkedItemsView) );

        public static readonly BindableProperty LinkedItemCountProperty =
            BindableProperty.Create( nameof(LinkedItemCount), typeof(int), typeof(LinkedItemsView) );
    }
}
