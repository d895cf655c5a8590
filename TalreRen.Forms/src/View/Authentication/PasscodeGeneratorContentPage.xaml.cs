/*
 * Code-behind for a XAML page typed by its generic base to PasscodeGeneratorViewModel; compiled at
 * build time and adds no behaviour beyond loading its layout.
 */
using Presentation.ViewModel.Authentication;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasscodeGeneratorContentPage : BaseContentPage<PasscodeGeneratorViewModel>
    {
        /// <summary>
        /// <see cref="PasscodeGeneratorContentPage"/> ctor
        /// </summary>
        public PasscodeGeneratorContentPage()
        {
            // InitializeComponent is generated from the XAML and builds the page's elements, so it
            // must run before any named element is used.
            this
                .InitializeComponent();
        }
    }
}
