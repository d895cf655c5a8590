using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Category;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Process;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Business.Factory.Issue.Field.History.MetaData;
using Business.Service.Search;
using Presentation.Contract.Context;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Issue;
using Presentation.ViewModel;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.LinkField;
using Presentation.ViewModel.LinkField.Add;
using Presentation.ViewModel.Process.Summary;
using Presentation.ViewModel.UnifiedSearch;
using Program.Tests.Common;
using Xunit;
using static Program.Tests.Presentation.ViewModel.UnifiedSearchViewModelTests;

namespace Program.Tests.Presentation.ViewModel
{
    public class LinkFieldLinkingTests
    {
        [Fact]
        public async Task AProcessFoundAndPickedIsLinkedIntoTheIssueLinkField()
        {
            var template = Stub<IIssueFieldTemplate>.Create().Object;
            var helper = Stub<IIssueFieldTemplateHelper>.Create();
            helper.On["SerializeFieldHistoryValue"] = a => string.Join(",", ((ILinkIssueFieldHistoryMetaData)a[1]).ProcessIds);
            var field = New<IssueEditLinkFieldViewModel>(template, Stub<IIssue>.Create().Object, helper.Object);
            var linkTemplate = Stub<ILinkFieldTemplate<IIssueFieldTemplate>>.Create().Returns("get_Template", template).Object;
            var controller = new IssueEditLinkFieldController(new RecordingLogger(), helper.Object, new IssueFieldHistoryMetaDataFactory(), linkTemplate, field);
            var process = Stub<IProcess>.Create().Returns("get_Id", "p1").Object;
            IReadOnlyList<IProcessAggregate> found = new[] { Stub<IProcessAggregate>.Create().Returns("get_Process", process).Object };
            var scheduler = new ImmediateSchedulerProvider();
            var vm = New<LinkExistingProcessViewModel>(
                new LinkFieldWrapper(null, null, linkTemplate, controller, Observable.Return<ILinkFieldHistory>(null), Observable.Return(true)),
                Stub<IProcessSearchService>.Create().Returns("SearchProcessesAsync", Task.FromResult(found)).Object,
                new Func<ISearchWithFieldFilterBuilder<IProcess>>(() => new SearchWithFieldFilterBuilder<IProcess>()),
                new Func<IProcessContext, ProcessSummaryViewModel>(c => New<ProcessSummaryViewModel>(c)),
                new Func<ProcessSummaryViewModel, IObservable<bool>, SelectableItemViewModelWrapper<ProcessSummaryViewModel>>((p, s) => new SelectableItemViewModelWrapper<ProcessSummaryViewModel>(p, scheduler, s)),
                new Func<ISubcategory, IProcessUnifiedSearchViewModelDelegate, ProcessUnifiedSearchViewModel>((_, _) =>
                    (ProcessUnifiedSearchViewModel)RuntimeHelpers.GetUninitializedObject(typeof(ProcessUnifiedSearchViewModel))));

            await vm.PerformSearchAsync(new SearchWithFieldFilterBuilder<IProcess>().Build());
            vm.Activator.Activate();
            await vm.SelectAllProcessesCommand.Execute();
            await vm.DoneCommand.Execute();

            Assert.Equal("p1", field.Value);
        }
    }
}
