/*
 * Code-behind for a Xamarin.Forms page bound to AnnouncementListViewModel through BaseContentPage;
 * its constructor builds the markup-defined UI, and the page keeps fields for a carousel and an
 * indicator view.
 */
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Announcement;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamanimation;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Common;
using Newtonsoft.Json;
using Common.Reactive;

namespace TalreRen.Forms.View.Announcement
{
    public partial class AnnouncementListContentPage : BaseContentPage<AnnouncementListViewModel>
    {
        public AnnouncementListContentPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fully qualified because Xamarin.Forms, which is imported, also defines a CarouselView
        /// type.
        /// </summary>
        private TalreRen.Forms.Controls.CarouselView CarouselView;

        /// <summary>
        /// Xamarin.Forms IndicatorView type; the field name differs from the type name only in
        /// letter case.
        /// </summary>
        private IndicatorView Indicatorview;

        /// <summary>
        /// Loads the announcement card; the page builds it with the card's parents and itself as root.
        /// </summary>
        private sealed partial class AnnouncementItemTemplateLoader
        {
            internal object[] parentValues;
            internal AnnouncementListContentPage root;
        }
    }
}
