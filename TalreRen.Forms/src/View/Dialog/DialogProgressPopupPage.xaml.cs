/*
 * Loads the class's XAML-declared layout and controls whenever an instance is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Dialog {
    public partial class DialogProgressPopupPage {
        public DialogProgressPopupPage ( ) {
            InitializeComponent ();
        }
    }
}
