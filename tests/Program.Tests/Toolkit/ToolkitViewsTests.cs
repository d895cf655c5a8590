using System;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Toolkit.XF.Controls.Menu;
using Xamarin.Forms;
using Xamarin.Forms.Headless;
using Xunit;

namespace Program.Tests.Toolkit
{
    /// <summary>
    /// The toolkit's XAML views load their XAML and build their content.
    /// </summary>
    public class ToolkitViewsTests
    {
        [Theory]
        [InlineData(typeof(InputChip))]
        [InlineData(typeof(ImageBasedFieldEditorContentView))]
        [InlineData(typeof(ImageBasedWithButtonsFieldEditorContentView))]
        [InlineData(typeof(SingleLineTextBasedFieldEditorContentView))]
        [InlineData(typeof(LinkedCheckboxesEditorContentView))]
        [InlineData(typeof(MenuView))]
        [InlineData(typeof(TabView))]
        [InlineData(typeof(BottomAppBar))]
        [InlineData(typeof(BackdropContentView))]
        [InlineData(typeof(NavigationPageToolbar))]
        [InlineData(typeof(PopupContentView))]
        [InlineData(typeof(ThumbnailImage))]
        [InlineData(typeof(SeparatorView))]
        [InlineData(typeof(TimelineElementSelector))]
        [InlineData(typeof(VerticalStepProgressBar))]
        [InlineData(typeof(ExpandableCollectionView))]
        [InlineData(typeof(LocalNavigationContentView))]
        [InlineData(typeof(LayoutWithBottomSheetView))]
        [InlineData(typeof(PassFailNACheckboxView))]
        [InlineData(typeof(BannerContentView))]
        [InlineData(typeof(CheckboxView))]
        [InlineData(typeof(BottomSheetView))]
        [InlineData(typeof(HorizontalProgressBarWithLabel))]
        [InlineData(typeof(RoundActionButtonBottomAppBarContainer))]
        [InlineData(typeof(TalreRen.Toolkit.XF.Controls.Overlay.LoadingOverlay))]
        [InlineData(typeof(MultiActionButton))]
        [InlineData(typeof(MultiLineTextBasedFieldEditorContentView))]
        public void ViewsBuildTheirContent(Type viewType)
        {
            // Forms reads XAML schemas from the loaded assemblies only, so the toolkit stand-in is loaded first.
            _ = new Xamarin.CommunityToolkit.Converters.VariableMultiValueConverter();
            Headless.Init();

            var view = (Layout)Activator.CreateInstance(viewType);

            Assert.NotEmpty(view.Children);
        }
    }
}
