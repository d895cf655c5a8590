/*
 * Adapts form field history entries to the link-field history shape by wrapping each entry. The
 * adapter copies the issue, process and document id lists out of the entry's metadata once, at
 * construction, while the raw value and the entry itself are read through on each access.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Common.Contract.Converter;
using Common.Extension;
using Presentation.ViewModel.LinkField;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Form
{
    public class FormLinkFieldHistoryConverter : IConverter<IFormFieldHistory, ILinkFieldHistory<IFormFieldHistory>>
    {
        public ILinkFieldHistory<IFormFieldHistory> Convert(IFormFieldHistory history)
        {
            return new LinkFieldHistoryAdapter(history);
        }

        private class LinkFieldHistoryAdapter : ILinkFieldHistory<IFormFieldHistory>
        {
            private readonly IFormFieldHistory _formFieldHistory;

            public LinkFieldHistoryAdapter(IFormFieldHistory formFieldHistory)
            {
                formFieldHistory.AssertNotNull(nameof(formFieldHistory));

                _formFieldHistory = formFieldHistory;

                // A direct cast, so an entry whose metadata is of another type throws
                // InvalidCastException here and conversion fails at once.
                var formFieldHistoryMetaData = (ILinkFormFieldHistoryMetaData)_formFieldHistory.MetaData;

                Meta = new LinkFieldHistoryMetaData(formFieldHistoryMetaData.IssueIds, formFieldHistoryMetaData.ProcessIds, formFieldHistoryMetaData.DocumentIds);
            }

            public string Value => _formFieldHistory.RawValue;

            public LinkFieldHistoryMetaData Meta { get; }

            public IFormFieldHistory History => _formFieldHistory;
        }
    }
}
