/*
 * Gives issue edit field view models access to field history inspection. A feature flag decides
 * whether the history info can be shown, and both show calls go straight to the field history
 * service.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Service.Issue;
using Common.Extension;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Item.Field.History;
using Presentation.ViewModel.Issue.AddEdit.Field;
using System.Reactive;
using System.Threading.Tasks;
using System.Reactive.Linq;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit.Field
{
	public class IssueEditFieldViewModelDelegate : IIssueEditFieldViewModelDelegate
	{
		private readonly IFeatureFlagProvider _featureFlagProvider;
		private readonly IFieldHistoryService _fieldHistoryService;

		public IssueEditFieldViewModelDelegate(
			IFeatureFlagProvider featureFlagProvider,
			IFieldHistoryService fieldHistoryService
		)
		{
			featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
			fieldHistoryService.AssertNotNull(nameof(fieldHistoryService));

			_featureFlagProvider = featureFlagProvider;
			_fieldHistoryService = fieldHistoryService;
		}

		/// <summary>
		/// Read each time the property is accessed, so a change to the flag shows up on the next
		/// check.
		/// </summary>
		public bool CanShowFieldHistoryInfo => _featureFlagProvider.FieldHistoryInspectionEnabled;

		/// <summary>
		/// Overloads take either a history or a history info; each returns the service's task
		/// without awaiting it.
		/// </summary>
		public Task ShowFieldHistoryInfoAsync(IIssueFieldHistory issueFieldHistory) => _fieldHistoryService.ShowFieldHistoryInfoAsync(issueFieldHistory);

		public Task ShowFieldHistoryInfoAsync(IIssueFieldHistoryInfo issueFieldHistory) => _fieldHistoryService.ShowFieldHistoryInfoAsync(issueFieldHistory);
	}
}
