/*
 * Checks form field template rules through fake templates and statuses. It covers whether a status
 * lets a field be edited, how list fields link into trees through their parent metadata, and which
 * content types are editable or computable.
 */
using System;
using System.Linq;
using Business.Contract.Extension.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.FormStatus;
using Xunit;

namespace Program.Tests.Business.Contract
{
    public class FormFieldTemplateRulesTests
    {
        /// <summary>
        /// Every template carries list metadata whose ParentFormFieldTemplate links it to its
        /// master; tags default to an empty array, not null.
        /// </summary>
        private static IFormFieldTemplate Field(string id, FormFieldTemplateContentType type = FormFieldTemplateContentType.List,
            IFormFieldTemplate parent = null, params string[] tags) =>
            Fake.Of<IFormFieldTemplate>(("Id", id), ("ContentType", type), ("Tags", tags),
                ("MetaData", Fake.Of<IListFieldTemplateMetaData>(("ParentFormFieldTemplate", parent))));

        private static IFormStatus Status(bool conditional, params string[] editableTags) =>
            Fake.Of<IFormStatus>(("ConditionalEditing", conditional), ("EditableFormFieldTags", editableTags));

        [Fact]
        public void FieldIsEditableOnlyWhenTheStatusAllowsIt()
        {
            var field = Field("f", tags: "site");

            // No status means no editing.
            Assert.False(field.CanBeEdited((IFormStatus)null));
            // Without conditional editing, the tags are not consulted.
            Assert.True(field.CanBeEdited(Status(false)));
            // With conditional editing, a field needs at least one tag among the status's editable
            // tags; "site" matches here, while the next status offers only "office".
            Assert.True(field.CanBeEdited(Status(true, "site", "office")));
            Assert.False(field.CanBeEdited(Status(true, "office")));
            Assert.False(field.CanBeEdited(Status(true)));
            // A field with no tags is never editable under conditional editing.
            Assert.False(Field("g").CanBeEdited(Status(true, "site")));
        }

        [Fact]
        public void DependentListFieldsHangUnderTheirMasterList()
        {
            var master = Field("master");
            var dependent = Field("dependent", parent: master);
            var deeper = Field("deeper", parent: dependent);

            // The input is shuffled, deepest first, and includes a Text field, which stays out of
            // the trees even though it also has metadata.
            var roots = new[] { deeper, Field("text", FormFieldTemplateContentType.Text), dependent, master }.BuildListFieldTrees().ToList();

            // master has no parent, so it is the only root; dependent and deeper chain beneath it
            // one level each.
            var root = Assert.Single(roots);
            Assert.Same(master, root.Data);
            var child = Assert.Single(root.Children);
            Assert.Same(dependent, child.Data);
            Assert.Same(deeper, Assert.Single(child.Children).Data);
        }

        [Theory]
        [InlineData(FormFieldTemplateContentType.Text, true, true)]
        [InlineData(FormFieldTemplateContentType.List, true, false)]
        [InlineData(FormFieldTemplateContentType.ReadOnlyDecimal, false, true)]
        [InlineData(FormFieldTemplateContentType.ProcessClientId, false, false)]
        [InlineData(FormFieldTemplateContentType.Unknown, false, false)]
        public void EachContentTypeTellsWhetherItIsEditableAndComputable(FormFieldTemplateContentType type, bool editable, bool computable)
        {
            var attributes = Field("f", type).GetFunctionalAttributes();

            Assert.Equal(editable, attributes.IsEditable);
            Assert.Equal(computable, attributes.IsComputable);
        }
    }
}
