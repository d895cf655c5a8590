using CarouselView.FormsPlugin.Abstractions;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Platforms.Droid.Effects;
using TalreRen.Toolkit.XF.Platforms.Droid.Renderers;
using Xamarin.Forms;

// The toolkit's effects resolve as "TalreRen.Toolkit.XF.Effects.<name>" (their RoutingEffect ids); on Android each
// is the Android<name> platform effect.
[assembly: ResolutionGroupName("TalreRen.Toolkit.XF.Effects")]
[assembly: ExportEffect(typeof(AndroidAutoSizeTextEffect), "AutoSizeTextEffect")]
[assembly: ExportEffect(typeof(AndroidCaptureTouchEventOutsideBoundsEffect), "CaptureTouchEventOutsideBoundsEffect")]
[assembly: ExportEffect(typeof(AndroidCollectionViewItemReorderingEffect), "CollectionViewItemReorderingEffect")]
[assembly: ExportEffect(typeof(AndroidCornerRadiusEffect), "CornerRadiusEffect")]
[assembly: ExportEffect(typeof(AndroidGroupingJumpListEffect), "GroupingJumpListEffect")]
[assembly: ExportEffect(typeof(AndroidInputViewAutocompleteEffect), "InputViewAutocompleteEffect")]
[assembly: ExportEffect(typeof(AndroidInputViewCustomKeyboardEffect), "InputViewCustomKeyboardEffect")]
[assembly: ExportEffect(typeof(AndroidInputViewKeyboardAccessoryViewEffect), "InputViewKeyboardAccessoryViewEffect")]
[assembly: ExportEffect(typeof(AndroidInputViewTextFilterEffect), "InputViewTextFilterEffect")]
[assembly: ExportEffect(typeof(AndroidInputViewTextSuffixEffect), "InputViewTextSuffixEffect")]
[assembly: ExportEffect(typeof(AndroidInputViewUsernameAutofillTextEffect), "InputViewUsernameAutofillTextEffect")]
[assembly: ExportEffect(typeof(AndroidKeyboardKeyPressedListenerEffect), "KeyboardKeyPressedListenerEffect")]
[assembly: ExportEffect(typeof(AndroidKeyboardResizingEffect), "KeyboardResizingEffect")]
[assembly: ExportEffect(typeof(AndroidLineBreakModeButtonEffect), "LineBreakModeButtonEffect")]
[assembly: ExportEffect(typeof(AndroidPageOrientationEffect), "PageOrientationEffect")]
[assembly: ExportEffect(typeof(AndroidRemoveUnderlineEditorEffect), "RemoveUnderlineEditorEffect")]
[assembly: ExportEffect(typeof(AndroidScrollListenerEffect), "ScrollListenerEffect")]
[assembly: ExportEffect(typeof(AndroidShadowEffect), "ShadowEffect")]
[assembly: ExportEffect(typeof(AndroidTextAutoLinkEffect), "TextAutoLinkEffect")]
[assembly: ExportEffect(typeof(AndroidTextSizingListenerEffect), "TextSizingListenerEffect")]
[assembly: ExportEffect(typeof(AndroidTooltipEffect), "TooltipEffect")]
[assembly: ExportEffect(typeof(AndroidViewLifecycleEffect), "ViewLifecycleEffect")]

// The toolkit's controls that have an Android renderer of their own; the carousel's replaces the plugin's.
[assembly: ExportRenderer(typeof(HtmlLabel), typeof(AndroidHtmlLabelRenderer))]
[assembly: ExportRenderer(typeof(Chip), typeof(AndroidChipRenderer))]
[assembly: ExportRenderer(typeof(MaterialEntry), typeof(AndroidMaterialEntryRenderer))]
[assembly: ExportRenderer(typeof(MaterialEditor), typeof(AndroidMaterialEditorRenderer))]
[assembly: ExportRenderer(typeof(MaterialFrame), typeof(AndroidMaterialFameRenderer))]
[assembly: ExportRenderer(typeof(TalreRen.Toolkit.XF.Controls.SearchBar), typeof(AndroidSearchBarRenderer))]
[assembly: ExportRenderer(typeof(EmbeddedPageContentView), typeof(AndroidEmbeddedPageContentViewRenderer))]
[assembly: ExportRenderer(typeof(CarouselViewControl), typeof(AndroidCarouselViewRenderer), Priority = 1)]
