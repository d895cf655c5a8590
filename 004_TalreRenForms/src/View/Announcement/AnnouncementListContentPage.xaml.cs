using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Announcement;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamanimation;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Presentation.UI.Generic.Toolkit;
using Common;
using Presentation.ViewModel.Announcement.Model.Item;
using Presentation.ViewModel.Announcement.Model.Category;
using LVM = Presentation.ViewModel.Announcement.Model.Item.ItemListViewModel;
using CVM = Presentation.ViewModel.Announcement.Model.Category.CategoryListViewModel;
using AudioManager;
using ApplicationService.Generic;
using Newtonsoft.Json;
using ApplicationService.Generic.Constants;
using TalreRen.Forms.Model;
using ApplicationService.Generic.Contract;
using Common.Reactive;
using static Common.Constant;

namespace TalreRen.Forms.View.Announcement
{
    public partial class AnnouncementListContentPage : BaseContentPage<AnnouncementListViewModel>
    {
        /// <summary>
        /// Code-behind for the announcements page; the layout and its bindings come from the XAML,
        /// and the view model type is fixed by the BaseContentPage generic argument.
        /// </summary>
        public AnnouncementListContentPage()
        {
            // Must run first in the constructor, since named elements from the XAML are null until
            // it has loaded the layout.
            InitializeComponent();
        }
    }
}
