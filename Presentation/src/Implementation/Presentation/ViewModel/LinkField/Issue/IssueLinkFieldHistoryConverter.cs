/*
 * Presents an issue field history as a generic link field history by wrapping it. The adapter
 * copies the issue, process and document id lists from the history's metadata once, at
 * construction. Value and History read through to the wrapped history on every access.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Common.Contract.Converter;
using Common.Extension;
using Presentation.ViewModel.LinkField;
using System;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Issue
{
    public class IssueLinkFieldHistoryConverter : IConverter<IIssueFieldHistory, ILinkFieldHistory<IIssueFieldHistory>>
    {
        /// <summary>
        /// A new adapter is created on each call, and the null check in its constructor rejects a
        /// null history.
        /// </summary>
        public ILinkFieldHistory<IIssueFieldHistory> Convert(IIssueFieldHistory history) => new LinkFieldHistoryAdapter(history);

        private class LinkFieldHistoryAdapter : ILinkFieldHistory<IIssueFieldHistory>
        {
            private readonly IIssueFieldHistory _issueFieldHistory;
            public LinkFieldHistoryAdapter(IIssueFieldHistory issueFieldHistory)
            {
                issueFieldHistory.AssertNotNull(nameof(issueFieldHistory));

                _issueFieldHistory = issueFieldHistory;
                // The history's metadata must implement ILinkIssueFieldHistoryMetaData; otherwise
                // this direct cast throws when the adapter is built.
                var meta = (ILinkIssueFieldHistoryMetaData)_issueFieldHistory.MetaData;
                Meta = new LinkFieldHistoryMetaData(meta.IssueIds, meta.ProcessIds, meta.DocumentIds);
            }

            public string Value => _issueFieldHistory.RawValue;

            public LinkFieldHistoryMetaData Meta { get; }

            public IIssueFieldHistory History => _issueFieldHistory;
        }
    }
}
