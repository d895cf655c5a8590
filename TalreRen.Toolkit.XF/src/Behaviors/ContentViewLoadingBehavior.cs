/*
 * Lets the shared content-loading base behavior read and replace a ContentView's Content, doing
 * nothing while no view is attached.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public class ContentViewLoadingBehavior : BaseContentElementLoadingBehavior<ContentView>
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
