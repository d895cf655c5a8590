/*
 * Gives two bindable layouts on the page one shared template selector that chooses a row template
 * by the item's view model type. Category rows get a composite template: the category view with a
 * nested list of the row's SubTypes under it.
 */
using System.Collections;
using Common.IoC.Contract;
using Presentation.Contract;
using Presentation.ViewModel.LinkField.ViewEdit;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.LinkField.ViewEdit
{
    public partial class ViewEditAllTypeLinkContentPage : BaseWithBannerContentPage<ViewEditAllTypeLinkViewModel>
    {
        public ViewEditAllTypeLinkContentPage()
        {
            // Must run first so that ItemLinkTypesLayout and DocumentLinkTypesLayout exist before
            // the selector is attached to them.
            InitializeComponent();

            // A category row shows its subcategories below it; a subcategory alone in its category
            // and the document row stand on their own.
            var selector = new TypedDataTemplateSelector();
            selector.TypedDataTemplates.Add(new DictionaryEntry(typeof(CategoryLinkTypeViewModel), CreateCategoryWithSubTypesTemplate()));
            selector.TypedDataTemplates.Add(new DictionaryEntry(typeof(SubcategoryLinkTypeViewModel), template));
            selector.TypedDataTemplates.Add(new DictionaryEntry(typeof(DocumentLinkTypeViewModel), CreateDocumentLinkTypeTemplate()));
            // The same selector instance serves both layouts.
            BindableLayout.SetItemTemplateSelector(ItemLinkTypesLayout, selector);
            BindableLayout.SetItemTemplateSelector(DocumentLinkTypesLayout, selector);
        }

        /// <summary>
        /// The two inner templates are built once and reused, but the lambda creates a new pair of
        /// stack layouts for every category row.
        /// </summary>
        private DataTemplate CreateCategoryWithSubTypesTemplate()
        {
            var categoryTemplate = CreateCategoryLinkTypeTemplate();
            var subTypeTemplate = CreateSubcategoryLinkTypeItemTemplate();
            return new DataTemplate(() =>
            {
                var subTypes = new StackLayout();
                // The path resolves against each category row's own binding context.
                subTypes.SetBinding(BindableLayout.ItemsSourceProperty, nameof(LinkTypeViewModel.SubTypes));
                BindableLayout.SetItemTemplate(subTypes, subTypeTemplate);
                // CreateContent returns object, so the cast is needed to add the result as a
                // child.
                return new StackLayout { Children = { (Xamarin.Forms.View)categoryTemplate.CreateContent(), subTypes } };
            });
        }
    }
}
