/*
 * Wraps the toolkit camera view in this namespace without adding behavior.
 */
using Xamarin.CommunityToolkit.UI.Views;

namespace TalreRen.Forms.Controls
{
    public class CameraView : global::Xamarin.CommunityToolkit.UI.Views.CameraView
    {
        public CameraView() : base()
        {

           
        }
    }
}
