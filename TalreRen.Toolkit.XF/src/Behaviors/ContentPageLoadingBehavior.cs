/*
 * Lets the shared content-loading base behavior read and replace a ContentPage's Content, doing
 * nothing while no page is attached.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public class ContentPageLoadingBehavior : BaseContentElementLoadingBehavior<ContentPage>
    {
        protected override View? Content
        {
            get => View?.Content;
            set
            {
                if (View != null)
                {
                    View.Content = value;
                }
            }
        }
    }
}
