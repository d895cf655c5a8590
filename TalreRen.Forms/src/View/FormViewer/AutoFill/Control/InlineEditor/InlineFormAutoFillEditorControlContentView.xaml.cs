/*
 * Sets up the grouped list shown by this view. Form pages become group headers and their fields
 * become items, and each field is drawn by a template chosen from its view model type. The
 * constructor loads the XAML, takes the page template from the view's resources and builds one
 * type-keyed selector, then gives both to a ListView and a CollectionView. A ListView template
 * must produce cells while a CollectionView takes views directly, so the ListView gets its
 * templates through a cell-wrapping decorator.
 */
namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    using System;
    using System.Collections;
    using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
    using Presentation.ViewModel.FormViewer.AutoFill.Field;
    using TalreRen.Toolkit.XF.Core;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;


    public partial class InlineFormAutoFillEditorControlContentView
    {
        public InlineFormAutoFillEditorControlContentView()
        {
            // Builds the XAML tree; named controls stay null until this call returns.
            this.InitializeComponent();

            // Pages are the groups and their fields the items; each field gets the template of its view model type.
            var pageTemplate = (DataTemplate)Resources["FormPageTemplate"];
            // This must come after InitializeComponent, because the selector reads
            // LinkFieldTemplate and MultiLineTextFieldTemplate from Resources while it is built.
            var fieldTemplateSelector = CreateFieldTemplateSelector();
            ListView.GroupHeaderTemplate = new ViewCellWrapperDataTemplateDecorator { InnerDataTemplate = pageTemplate };
            // The same selector instance serves both lists: here it sits inside the decorator, and
            // the CollectionView below gets it bare.
            ListView.ItemTemplate = new ViewCellWrapperDataTemplateDecorator { InnerDataTemplate = fieldTemplateSelector };
            CollectionView.GroupHeaderTemplate = pageTemplate;
            CollectionView.ItemTemplate = fieldTemplateSelector;
        }

        private DataTemplateSelector CreateFieldTemplateSelector()
        {
            var selector = new TypedDataTemplateSelector();
            // Each entry pairs a view model type with its template as a DictionaryEntry, added in
            // the order of the calls below.
            void Add(Type fieldType, DataTemplate template) => selector.TypedDataTemplates.Add(new DictionaryEntry(fieldType, template));

            // A template built from a factory method runs that method for each item. Calls such as
            // CreateCreatedByUserFieldTemplate() run once, here, and return a ready template.
            Add(typeof(FormAutoFillCheckboxFieldViewModel), new DataTemplate(CreateCheckboxFieldTemplate));
            Add(typeof(FormAutoFillCreatedByTeamFieldViewModel), new DataTemplate(LoadCreatedByTeamFieldTemplate));
            Add(typeof(FormAutoFillCreatedByUserFieldViewModel), CreateCreatedByUserFieldTemplate());
            Add(typeof(FormAutoFillCreatedDateFieldViewModel), CreateCreatedDateFieldTemplate());
            // One DateFieldTemplate object is made here, and its LoadDataTemplate runs for every
            // date item, so all of them use that same object.
            Add(typeof(FormAutoFillDateFieldViewModel), new DataTemplate(new DateFieldTemplate().LoadDataTemplate));
            Add(typeof(FormAutoFillDateTimeFieldViewModel), new DataTemplate(CreateDateTimeFieldEditor));
            Add(typeof(FormAutoFillDecimalFieldViewModel), CreateDecimalFieldTemplate());
            Add(typeof(FormAutoFillDrawingFieldViewModel), CreateDrawingFieldEditorTemplate());
            Add(typeof(FormAutoFillExternalReferenceFieldViewModel), new DataTemplate(LoadExternalReferenceFieldTemplate));
            Add(typeof(FormAutoFillImageFieldViewModel), CreateImageFieldDataTemplate());
            Add(typeof(FormAutoFillIntegerFieldViewModel), new DataTemplate(LoadIntegerFieldTemplate));
            Add(typeof(FormAutoFillLinkedCheckboxesFieldViewModel), CreateLinkedCheckboxesFieldTemplate());
            Add(typeof(FormAutoFillLinkFieldViewModel), (DataTemplate)Resources["LinkFieldTemplate"]);
            // For list, read-only text and text fields, a MultiLineTextFieldDataTemplateSelector
            // holds a single-line and a multi-line template and picks between them.
            Add(typeof(FormAutoFillListFieldViewModel), new MultiLineTextFieldDataTemplateSelector
            {
                SingleLineTextFieldDataTemplate = new DataTemplate(LoadDataTemplate),
                MultiLineTextFieldDataTemplate = CreateListFieldEditorTemplate()
            });
            Add(typeof(FormAutoFillLocationFieldViewModel), CreateLocationFieldTemplate());
            Add(typeof(FormAutoFillPassFailNaFieldViewModel), new DataTemplate(CreatePassFailNaFieldView));
            Add(typeof(FormAutoFillProcessClientIdFieldViewModel), CreateProcessClientIdFieldTemplate());
            Add(typeof(FormAutoFillReadOnlyDateFieldViewModel), new DataTemplate(CreateReadOnlyDateFieldTemplate));
            Add(typeof(FormAutoFillReadOnlyDateTimeFieldViewModel), CreateReadOnlyDateTimeFieldTemplate());
            Add(typeof(FormAutoFillReadOnlyDecimalFieldViewModel), CreateReadOnlyDecimalFieldTemplate());
            Add(typeof(FormAutoFillReadOnlyImageFieldViewModel), CreateReadOnlyImageFieldTemplate());
            Add(typeof(FormAutoFillReadOnlyIntegerFieldViewModel), CreateReadOnlyIntegerFieldTemplate());
            // The single-line template here calls LoadDataTemplate with a null argument through a
            // lambda, unlike the list entry, which passes the method itself.
            Add(typeof(FormAutoFillReadOnlyTextFieldViewModel), new MultiLineTextFieldDataTemplateSelector
            {
                SingleLineTextFieldDataTemplate = new DataTemplate(() => LoadDataTemplate(null)),
                MultiLineTextFieldDataTemplate = CreateReadOnlyTextFieldTemplate()
            });
            Add(typeof(FormAutoFillReadOnlyTimeFieldViewModel), new DataTemplate(CreateReadOnlyTimeFieldEditorContent));
            Add(typeof(FormAutoFillSignatureFieldViewModel), new DataTemplate(CreateSignatureFieldView));
            Add(typeof(FormAutoFillTeamListFieldViewModel), CreateTeamListFieldDataTemplate());
            Add(typeof(FormAutoFillTextFieldViewModel), new MultiLineTextFieldDataTemplateSelector
            {
                SingleLineTextFieldDataTemplate = new DataTemplate(new AutoFillTextFieldDataTemplate().LoadDataTemplate),
                MultiLineTextFieldDataTemplate = (DataTemplate)Resources["MultiLineTextFieldTemplate"]
            });
            Add(typeof(FormAutoFillTimeFieldViewModel), CreateTimeFieldTemplate());
            // CreateDataTemplate, from the user-list part of this class, runs for each item and
            // returns the editor inside its wrapper.
            Add(typeof(FormAutoFillUserListFieldViewModel), new DataTemplate(CreateDataTemplate));
            return selector;
        }
    }
}
