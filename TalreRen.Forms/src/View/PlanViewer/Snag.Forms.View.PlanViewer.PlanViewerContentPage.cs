/*
 * Registers a bindable boolean property on the partial page class, defaulting to true and updating
 * one way from binding source to page.
 */
using Xamarin.Forms;

namespace TalreRen.Forms.View.PlanViewer {
public partial class PlanViewerContentPage {
    /// <summary>
    /// The default of true applies until a value is set or bound.
    /// </summary>
    public static readonly global::Xamarin.Forms.BindableProperty SetSafeAreaInsetForToolbarProperty = global::Xamarin.Forms.BindableProperty.Create("SetSafeAreaInsetForToolbar", typeof(bool), typeof(global::TalreRen.Forms.View.PlanViewer.PlanViewerContentPage), (bool)(true), global::Xamarin.Forms.BindingMode.OneWay);
}

}
