/*
 * Declares a page, typed to an image editor view model and implementing the image editor service
 * contract, that exposes a bindable State property.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ApplicationService.Contract.Media;
using ReactiveUI;
using TalreRen.Forms.Controls;
using TalreRen.Forms.View.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.ImageEditor.Skia
{
    public partial class SkiaImageEditorServiceContentPage : BaseContentPage<SkiaImageEditorServiceViewModel>, IImageEditorService
    {
        /// <summary>
        /// State defaults to State.Unknown, and TwoWay binding lets the page and its bound source
        /// update each other.
        /// </summary>
        public static readonly BindableProperty StateProperty = BindableProperty.Create( "State", typeof( State ), typeof( SkiaImageEditorServiceContentPage ), State.Unknown, BindingMode.TwoWay );
    }
}
