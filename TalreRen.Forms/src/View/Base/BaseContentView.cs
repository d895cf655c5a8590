/*
 * Plain ContentView base that the typed view model view derives from; it adds nothing.
 */
using Xamarin.Forms;

namespace TalreRen.Forms.View.Base
{
    public class BaseContentView : ContentView
    {
    }
}
