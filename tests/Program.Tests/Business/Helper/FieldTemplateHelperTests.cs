/*
 * Checks the typed field template helpers that turn field values into the raw strings kept in
 * field history, and parse them back. Each test builds a helper directly and serializes a value.
 * Where a round trip is tested, it feeds the raw string back through a fake history whose RawValue
 * is that string. The number test switches the thread's culture to expose any culture dependence,
 * then restores it.
 */
using System;
using System.Globalization;
using Business.Contract.Model.Common;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue.Field;
using Business.Implementation.Helper.Field.Form;
using Business.Implementation.Helper.Field.Issue;
using Business.Model.Converter.EnumConverter.Common;
using Business.Model.EntityConverter.Form.Field;
using Program.Tests.Business.Contract;
using Xunit;

namespace Program.Tests.Business.Helper
{
    public class FieldTemplateHelperTests
    {
        /// <summary>
        /// Builds a form field history fake whose RawValue is the given string, used to feed a
        /// serialized value back to TryExtractFieldHistoryValue.
        /// </summary>
        private static IFormFieldHistory History(string rawValue) => Fake.Of<IFormFieldHistory>((nameof(IFormFieldHistory.RawValue), rawValue));

        [Fact]
        public void Numbers_are_written_in_the_invariant_culture_and_read_back()
        {
            var previous = CultureInfo.CurrentCulture;
            // German formats 3.5 as "3,5", so the expected "3.5" only passes if the helper ignores
            // the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var decimalHelper = new GenericFormFieldDecimalTypedFieldTemplateHelper(FormFieldTemplateContentType.Decimal);
                var raw = decimalHelper.SerializeFieldHistoryValue<decimal>(null, 3.5m);
                Assert.Equal("3.5", raw);
                Assert.True(decimalHelper.TryExtractFieldHistoryValue(null, History(raw), out decimal value));
                Assert.Equal(3.5m, value);

                var integerHelper = new GenericFormFieldIntegerTypedFieldTemplateHelper(FormFieldTemplateContentType.Integer);
                Assert.Equal("-12", integerHelper.SerializeFieldHistoryValue<long?>(null, -12L));
                // A null nullable value is expected to serialize to null, not to an empty string.
                Assert.Null(integerHelper.SerializeFieldHistoryValue<int?>(null, null));
                // A string is not a value this helper takes; ThrowsAny passes for any exception
                // type, not only Exception itself.
                Assert.ThrowsAny<Exception>(() => integerHelper.SerializeFieldHistoryValue(null, "12"));
            }
            finally
            {
                // Restored in finally so a failing assertion does not leave later tests on this
                // thread running under de-DE.
                CultureInfo.CurrentCulture = previous;
            }
        }

        [Theory]
        [InlineData(LinkFormat.Combined, "7")]
        [InlineData(LinkFormat.Separate, "3 · 4")]
        [InlineData(LinkFormat.Blank, "")]
        public void Links_are_written_as_the_template_link_format_asks(LinkFormat linkFormat, string expected)
        {
            var template = Fake.Of<IFormFieldTemplate>((nameof(IFormFieldTemplate.MetaData), new LinkFieldTemplateMetaData { LinkFormat = linkFormat, HasItems = true, HasDocuments = true }));
            var links = Fake.Of<ILinkFieldHistoryMetaData>(
                (nameof(ILinkFieldHistoryMetaData.IssueIds), new[] { "i1", "i2" }),
                (nameof(ILinkFieldHistoryMetaData.ProcessIds), new[] { "p1" }),
                (nameof(ILinkFieldHistoryMetaData.DocumentIds), new[] { "d1", "d2", "d3", "d4" }));

            // The fake holds two issue ids, one process id and four document ids. Combined expects
            // the total 7, Separate expects 3 (two issues plus one process) and 4 joined by a
            // middle dot, and Blank an empty string.
            Assert.Equal(expected, new GenericFormFieldLinkTypedFieldTemplateHelper().SerializeFieldHistoryValue(template, links));
        }

        [Fact]
        public void A_pass_fail_na_answer_is_written_as_its_code_and_read_back()
        {
            var helper = new GenericIssueFieldPassFailNaTypedFieldTemplateHelper(new PassFailNaConverter());
            // The converter is expected to write Fail as its lowercase code "fail", which the
            // helper must then read back to the same enum value.
            var raw = helper.SerializeFieldHistoryValue(null, PassFailNa.Fail);

            Assert.Equal("fail", raw);
            Assert.True(helper.TryExtractFieldHistoryValue(null, Fake.Of<IIssueFieldHistory>((nameof(IIssueFieldHistory.RawValue), raw)), out PassFailNa value));
            Assert.Equal(PassFailNa.Fail, value);
        }
    }
}
