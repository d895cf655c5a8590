using ReactiveUI;
using Rg.Plugins.Popup.Pages;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using TalreRen.Forms.Controls;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.ImageEditor.Skia
{
    public partial class SkiaImageEditorServiceContentPage : BaseContentPage<SkiaImageEditorServiceViewModel>, global::ApplicationService.Contract.Media.IImageEditorService
    {
    }
}
