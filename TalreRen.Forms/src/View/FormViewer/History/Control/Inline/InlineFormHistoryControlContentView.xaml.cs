/*
 * Builds a history view that groups field histories under form page headers, and gives a ListView
 * and a CollectionView the same kind of header and item templates. Each field item gets its
 * template from the history view-model interface it implements. Page headers are centred labels
 * bound to the page's Page property, styled from resources found locally or at application level.
 * A scroll listener raises IsInteractedWith only for scrolls the user makes.
 */
using System;
using System.Collections;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Core;
using TalreRen.Toolkit.XF.Effects;

using Presentation.ViewModel.FormViewer.History.Control.Inline;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ScrolledEventArgs = TalreRen.Toolkit.XF.Effects.ScrolledEventArgs;

namespace TalreRen.Forms.View.FormViewer.History.Control.Inline
{
    public partial class InlineFormHistoryControlContentView : BaseContentView<InlineFormHistoryControlViewModel>, IFormHistoryControlView
    {
        public InlineFormHistoryControlContentView()
        {
            // Must run first, so that ListView, CollectionView and the XAML Resources exist before
            // templates are assigned or looked up.
            InitializeComponent();

            // Pages are the groups and their field histories the items, each with the template of the
            // history kind its view model implements.
            var fieldTemplateSelector = CreateFieldHistoryTemplateSelector();
            // The ListView templates go through the decorator, while the CollectionView takes the
            // same kinds of template directly; each control gets its own header template instance.
            ListView.GroupHeaderTemplate = new ViewCellWrapperDataTemplateDecorator { InnerDataTemplate = CreateFormPageTemplate() };
            ListView.ItemTemplate = new ViewCellWrapperDataTemplateDecorator { InnerDataTemplate = fieldTemplateSelector };
            CollectionView.GroupHeaderTemplate = CreateFormPageTemplate();
            CollectionView.ItemTemplate = fieldTemplateSelector;
        }

        private DataTemplateSelector CreateFieldHistoryTemplateSelector()
        {
            var selector = new TypedDataTemplateSelector { ItemInterfacedBasedSelection = true };
            void Add(Type fieldType, DataTemplate template) => selector.TypedDataTemplates.Add(new DictionaryEntry(fieldType, template));

            Add(typeof(ICheckboxValueFormFieldHistoryViewModel), CreateCheckboxValueFieldTemplate());
            Add(typeof(ILinkedCheckboxValueFormFieldHistoryViewModel), CreateLinkedCheckboxFieldTemplate());
            Add(typeof(IPassFailNaValueFormFieldHistoryViewModel), CreatePassFailNaFieldTemplate());
            // Unlike the header lookups, this indexer reads only this view's Resources and has no
            // fallback, so the key must be defined there.
            Add(typeof(IResourceValueFormFieldHistoryViewModel), (DataTemplate)Resources["ResourceValueFieldHistoryTemplate"]);
            Add(typeof(ITextValueFormFieldHistoryViewModel), CreateTextValueHistoryTemplate());
            return selector;
        }

        public event EventHandler IsInteractedWith;

        private void ScrollListenerEffectOnScrolled(object sender, ScrolledEventArgs e)
        {
            // Programmatic scrolls are ignored, and nothing is raised when no handler is
            // subscribed.
            if (e.ScrollSource == ScrollSource.UserInteraction)
                IsInteractedWith?.Invoke(this, EventArgs.Empty);
        }

        private DataTemplate CreateFormPageTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    HorizontalOptions       = LayoutOptions.FillAndExpand,
                    VerticalOptions         = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment   = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };

                // A missing key or a value of another type leaves the label's default, so absent
                // resources never throw here.
                if (FindStaticResource("SmallPaddingAll") is Thickness padding)
                    label.Padding = padding;

                if (FindStaticResource("TitleLabelStyle") is Style style)
                    label.Style = style;

                // A dynamic resource keeps the background in step if that colour resource changes
                // at runtime.
                label.SetDynamicResource(BackgroundColorProperty, "NormalCardViewBackgroundColor");
                label.SetBinding(Label.TextProperty, nameof(IFormPageViewModel.Page));

                return label;
            });
        }

        private object FindStaticResource(string key)
        {
            // The view's own resources win, then the application's, and the result is null when
            // neither has the key or there is no current application.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            var applicationResources = Application.Current?.Resources;
            return applicationResources != null && applicationResources.TryGetValue(key, out value) ? value : null;
        }
    }
}
