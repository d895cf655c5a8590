using Presentation.ViewModel.Demo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Demo
{
    /// <summary>
    /// Request For Demo Content Page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestForDemoContentPage : TalreRen.Forms.View.Base.BaseWithBannerContentPage<RequestForDemoViewModel>
    {
        /// <summary>
        /// Constructor for Request For Demo View
        /// </summary>
        public RequestForDemoContentPage()
        {
            // Builds the compiled XAML tree; bindings and behaviors such as the busy overlay and
            // validation rules exist only after this call.
            InitializeComponent();
        }
    }
}
