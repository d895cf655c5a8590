/*
 * Builds the Xamarin.Forms data templates for two kinds of issue-detail field rows: a
 * pass/fail/N-A checkbox bound to the item's label and value, and a separator row showing only an
 * icon. Each template creates a new styled control per item and wraps it in a typed content view,
 * taking its style from the page's resources first and the application's second.
 */
using DynamicData;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.Issue.Detail.Field;
using ReactiveUI.Fody.Helpers;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using global::Xamarin.Forms;
using Button = Xamarin.Forms.Button;

namespace TalreRen.Forms.View.Issue.Detail
{
    public partial class IssueDetailContentPage : BaseWithBannerContentPage<IssueDetailViewModel>
    {
        private DataTemplate CreatePassFailNaFieldTemplate()
        {
            // The factory runs once for each realized item, so every row gets its own control and
            // converter instances, and bindings resolve against that item's BindingContext.
            return new DataTemplate(() =>
            {
                var checkboxView = new PassFailNACheckboxView
                {
                    Style = GetStaticResource<Style>("FieldPassFailNACheckboxViewStyle")
                };
                checkboxView.SetBinding(BaseCheckboxView.TextProperty,
                    new Binding(nameof(IssueDetailPassFailNaFieldViewModel.Label)));
                // Value passes through PassFailNaConverter before it reaches the control.
                checkboxView.SetBinding(PassFailNACheckboxView.ValueProperty,
                    new Binding(nameof(IssueDetailPassFailNaFieldViewModel.Value), converter: new PassFailNaConverter()));

                return new BaseContentView<IssueDetailPassFailNaFieldViewModel>
                {
                    Content = checkboxView
                };
            });
        }

        private DataTemplate CreateSeparatorFieldTemplate()
        {
            return new DataTemplate(() =>
            {
                var labelWithIcon = new LabelWithIcon
                {
                    Style = GetStaticResource<Style>("FieldLabelWithIconStyle")
                };
                // Text is a fixed single space, not bound; only the icon comes from the item.
                labelWithIcon.SetValue(LabelWithIcon.TextProperty, " ");
                labelWithIcon.SetBinding(LabelWithIcon.IconProperty,
                    new Binding(nameof(IssueDetailSeparatorFieldViewModel.Icon), converter: new IFontBasedIconToFontIconConverter()));

                return new BaseContentView<IssueDetailSeparatorFieldViewModel>
                {
                    Content = labelWithIcon
                };
            });
        }

        /// <summary>
        /// A key found on the page wins even if its value is not a T: the cast yields null and the
        /// application dictionary is never checked.
        /// </summary>
        private T GetStaticResource<T>(string key) where T : class
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as T;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as T;

            return null;
        }
    }
}
