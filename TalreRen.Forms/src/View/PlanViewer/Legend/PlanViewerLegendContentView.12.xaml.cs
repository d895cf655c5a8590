/*
 * Builds in code the item views for the legend's form template groups, where each group becomes a
 * title label over a stack of entry labels. Spacing and sizes come from resources looked up on
 * this view first, then on the application.
 */
#region Using Directives

using Presentation.ViewModel.PlanViewer.Legend;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;

#endregion

namespace TalreRen.Forms.View.PlanViewer.Legend
{
    public partial class PlanViewerLegendContentView : BaseContentView<PlanViewerLegendViewModel>
    {
        #region Methods

        private DataTemplate CreateFormTemplateLegendGroupTemplate() => new DataTemplate(this.CreateFormTemplateLegendGroupView);

        private StackLayout CreateFormTemplateLegendGroupView()
        {
            var titleLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
            };
            titleLabel.SetDynamicResource(Label.TextColorProperty, "MaterialTextInputDisabledColor");
            // nameof yields only the last identifier, so the binding path is just
            // FormTemplateTitle, resolved on the group's binding context.
            titleLabel.SetBinding(
                Label.TextProperty,
                nameof(PlanViewerProcessTemplateLegendGroupViewModel.FormTemplateLegendGroupInfo.FormTemplateTitle));

            var entriesLayout = new StackLayout();
            // The "." path uses the group itself as the items source, so the group must enumerate
            // its entries.
            entriesLayout.SetBinding(BindableLayout.ItemsSourceProperty, ".");
            // The cast throws if the resource is not a double.
            entriesLayout.Spacing = (double)this.GetStaticResource("SmallSpacing");
            BindableLayout.SetItemTemplate(entriesLayout, new DataTemplate(this.CreateFormTemplateLegendEntryView));

            return new StackLayout
            {
                Children =
                {
                    titleLabel,
                    entriesLayout,
                },
            };
        }

        private Label CreateFormTemplateLegendEntryView()
        {
            var entryLabel = new Label
            {
                HeightRequest = (double)this.GetStaticResource("PlanViewerLegendImageSize"),
                VerticalTextAlignment = TextAlignment.Center,
            };
            // Each entry's binding context is the item itself, so the label shows that item's
            // text.
            entryLabel.SetBinding(Label.TextProperty, ".");

            return entryLabel;
        }

        /// <summary>
        /// Local resources win, and the Application indexer throws if the key exists in neither.
        /// </summary>
        private object GetStaticResource(string key) =>
            this.Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];

        #endregion
    }
}
