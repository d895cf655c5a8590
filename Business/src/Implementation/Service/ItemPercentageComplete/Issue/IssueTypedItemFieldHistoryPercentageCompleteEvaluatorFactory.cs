/*
 * Builds one typed percentage-complete evaluator for each value of the issue content type enum,
 * skipping Unknown. Each value is mapped to a scoring rule (non-empty raw value, link metadata, or
 * image-style history) and wrapped in an adaptor that carries that value. The resulting list can
 * be passed to the issue dispatcher, whose dictionary accepts each type only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Model.Issue.Field;
using Business.Service.ItemPercentageComplete;

namespace Business.Implementation.Service.ItemPercentageComplete.Issue
{
	internal class IssueTypedItemFieldHistoryPercentageCompleteEvaluatorFactory
	{
		public IEnumerable<ITypedItemFieldHistoryPercentageCompleteEvaluator<IIssueFieldTemplate, IssueFieldTemplateContentType, IIssueFieldHistory>> CreateEvaluators()
		{
			var list = new List<ITypedItemFieldHistoryPercentageCompleteEvaluator<IIssueFieldTemplate, IssueFieldTemplateContentType, IIssueFieldHistory>>();

			// Enum.GetValues yields each declared value, so each content type gets its own
			// adaptor. For example, Text, Integer and Date each receive a separate NotEmpty
			// evaluator instance.
			foreach (var ct in Enum.GetValues(typeof(IssueFieldTemplateContentType)).Cast<IssueFieldTemplateContentType>())
			{
				IItemFieldHistoryPercentageCompleteEvaluator<IIssueFieldTemplate, IIssueFieldHistory> rawFieldHistoryPercentageCompleteEvaluator =
					null;

				switch (ct)
				{
					case IssueFieldTemplateContentType.Unknown:
						// The continue skips the Add below, so Unknown gets no evaluator, and a
						// dispatcher built from this list throws for fields of that type.
						continue;
					case IssueFieldTemplateContentType.Text:
					case IssueFieldTemplateContentType.Integer:
					case IssueFieldTemplateContentType.Date:
					case IssueFieldTemplateContentType.Time:
					case IssueFieldTemplateContentType.DateTime:
					case IssueFieldTemplateContentType.List:
					case IssueFieldTemplateContentType.ChoiceLookup:
					case IssueFieldTemplateContentType.Measure:
					case IssueFieldTemplateContentType.Location:
					case IssueFieldTemplateContentType.Barcode:
					case IssueFieldTemplateContentType.Decimal:
					case IssueFieldTemplateContentType.UserList:
					case IssueFieldTemplateContentType.TextLookup:
					case IssueFieldTemplateContentType.LocationLookup:
					case IssueFieldTemplateContentType.ContactLookup:
					case IssueFieldTemplateContentType.Category:
					case IssueFieldTemplateContentType.CategoryLookup:
					case IssueFieldTemplateContentType.Tag:
					case IssueFieldTemplateContentType.TagLookup:
					case IssueFieldTemplateContentType.UserLookup:
						rawFieldHistoryPercentageCompleteEvaluator = new NotEmptyFieldHistoryPercentageCompleteEvaluator();
						break;
					// Link fields are complete only when their metadata lists at least one linked
					// document, issue or process.
					case IssueFieldTemplateContentType.Link:
						rawFieldHistoryPercentageCompleteEvaluator = new LinkFieldHistoryPercentageCompleteEvaluator();
						break;
					// Attachment and signature fields are scored like images: they count as
					// complete only when their history is an image history with a non-null value.
					case IssueFieldTemplateContentType.Image:
					case IssueFieldTemplateContentType.Attachment:
					case IssueFieldTemplateContentType.Signature:
						rawFieldHistoryPercentageCompleteEvaluator = new ImageBasedFieldHistoryPercentageCompleteEvaluator();
						break;
				}

				list.Add(
					new GenericItemFieldHistoryPercentageCompleteEvaluatorAdaptor<IIssueFieldTemplate, IssueFieldTemplateContentType,
						IIssueFieldHistory>(ct, rawFieldHistoryPercentageCompleteEvaluator));
			}

			return list;
		}
	}
}
