/*
 * Loads the settings page's XAML markup onto the page at run time through one private method.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive.Linq;
using DynamicData;
using System.Reactive.Concurrency;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;


using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Settings;

namespace TalreRen.Forms.View.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [ExcludeFromCodeCoverage]
    [SuppressMessage("Field Declaration", "RCS1213:Remove unused member declaration")]
    public partial class SettingsContentPage : BaseContentPage<SettingsViewModel>
    {
        /// <summary>
        /// Passes the page itself and its own type to LoadFromXaml, so the XAML tied to
        /// SettingsContentPage is found and its elements and properties are applied to this
        /// instance.
        /// </summary>
        private void __InitComponentRuntime() 
            => global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(SettingsContentPage));
    }
}
