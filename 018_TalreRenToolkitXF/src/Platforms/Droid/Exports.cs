using CarouselView.FormsPlugin.Abstractions;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Platforms.Droid.Effects;
using TalreRen.Toolkit.XF.Platforms.Droid.Renderers;
using Xamarin.Forms;

// The toolkit's effects resolve as "TalreRen.Toolkit.XF.Effects.<name>" (their RoutingEffect ids); on Android each
// is the Android<name> platform effect.
[assembly: ResolutionGroupName("TalreRen.Toolkit.XF.Effects")]
[assembly: ExportEffect(typeof(AndroidAutoSizeTextEffect), "AutoSizeTextEffect")]
[assembly: ExportEffect(typeof(AndroidCornerRadiusEffect), "CornerRadiusEffect")]
[assembly: ExportEffect(typeof(AndroidLineBreakModeButtonEffect), "LineBreakModeButtonEffect")]
[assembly: ExportEffect(typeof(AndroidRemoveUnderlineEditorEffect), "RemoveUnderlineEditorEffect")]

// The toolkit's controls that have an Android renderer of their own; the carousel's replaces the plugin's.
[assembly: ExportRenderer(typeof(HtmlLabel), typeof(AndroidHtmlLabelRenderer))]
[assembly: ExportRenderer(typeof(EmbeddedPageContentView), typeof(AndroidEmbeddedPageContentViewRenderer))]
[assembly: ExportRenderer(typeof(CarouselViewControl), typeof(AndroidCarouselViewRenderer), Priority = 1)]
