/*
 * Code-behind for a popup page typed to ItemViewerListViewModel through BasePopupPage, whose
 * layout and bindings all live in the paired XAML.
 */
#nullable enable
using System.Diagnostics.CodeAnalysis;
using Autofac;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Presentation.ViewModel.ItemShare;
using Presentation.ViewModel.Team;
using TalreRen.Forms.View.Team.CollectionItem;
using TalreRen.Forms.View.User.CollectionItem;
using Presentation.ViewModel.User;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.ItemShare
{
    [SuppressMessage("ReSharper", "StyleCop.SA1600")]
    [SuppressMessage("ReSharper", "StyleCop.SA1602")]
    [SuppressMessage("ReSharper", "StyleCop.SA1402")]
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemViewerListPopupPage : BasePopupPage<ItemViewerListViewModel>
    {
        /// <summary>
        /// InitializeComponent is generated from the XAML and builds the visual tree; because of
        /// XamlCompilation.Compile, XAML errors appear at build time rather than at runtime.
        /// </summary>
        public ItemViewerListPopupPage() => this.InitializeComponent();
    }
}
