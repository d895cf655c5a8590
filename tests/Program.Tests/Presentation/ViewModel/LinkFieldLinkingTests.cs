/*
 * Tests linking existing processes into an issue link field through LinkExistingProcessViewModel.
 * A real IssueEditLinkFieldController connects the search view model to an
 * IssueEditLinkFieldViewModel. Process search is a stub that always returns the single process p1.
 * One test searches, selects everything and confirms, then reads the field value; the other seeds
 * the field's history with p1 and checks the filters sent to the search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
        /// <summary>
        /// The same template goes into the field and the link template, so the controller writes
        /// into this field.
        /// </summary>
        private readonly IIssueFieldTemplate _template = Stub<IIssueFieldTemplate>.Create().Object;
        private readonly Stub<IIssueFieldTemplateHelper> _helper = Stub<IIssueFieldTemplateHelper>.Create();
        private readonly Stub<IProcessSearchService> _search = Stub<IProcessSearchService>.Create();
        private readonly IssueEditLinkFieldViewModel _field;

        public LinkFieldLinkingTests()
        {
            // Serialization joins the linked process ids with commas, so linking only p1 makes the
            // field value p1.
            _helper.On["SerializeFieldHistoryValue"] = a => string.Join(",", ((ILinkIssueFieldHistoryMetaData)a[1]).ProcessIds);
            _field = New<IssueEditLinkFieldViewModel>(_template, Stub<IIssue>.Create().Object, _helper.Object);
            // The variable is typed as IReadOnlyList so that Task.FromResult produces the Task
            // type the search method returns, not a Task over an array.
            IReadOnlyList<IProcessAggregate> found = new[] { Stub<IProcessAggregate>.Create().Returns("get_Process", Process("p1")).Object };
            _search.Returns("SearchProcessesAsync", Task.FromResult(found));
        }

        [Fact]
        public async Task AProcessFoundAndPickedIsLinkedIntoTheIssueLinkField()
        {
            var vm = LinkExistingProcess(null);

            await vm.PerformSearchAsync(new SearchWithFieldFilterBuilder<IProcess>().Build());
            vm.Activator.Activate();
            // Select all picks the one found process, and Done passes it through the controller
            // into the field.
            await vm.SelectAllProcessesCommand.Execute();
            await vm.DoneCommand.Execute();

            Assert.Equal("p1", _field.Value);
        }

        [Fact]
        public async Task TheSearchLeavesOutProcessesTheFieldAlreadyLinks()
        {
            // The history's meta data lists p1 as already linked; the other constructor arguments
            // are null.
            var history = Stub<ILinkFieldHistory>.Create().Returns("get_Meta", new LinkFieldHistoryMetaData(null, new[] { "p1" }, null)).Object;

            await LinkExistingProcess(history).PerformSearchAsync(new SearchWithFieldFilterBuilder<IProcess>().Build());

            // Reads the filter from the recorded search call and compiles each attribute filter's
            // predicate expression into a callable check.
            var filters = ((ISearchWithFieldFilter<IProcess>)_search.Call("SearchProcessesAsync")[0]).AttributeFilters.Select(f => f.PredicateExpression.Compile());
            // p1 must fail at least one predicate, while p2 must pass all of them.
            Assert.False(filters.All(f => f(Process("p1"))));
            Assert.True(filters.All(f => f(Process("p2"))));
        }

        /// <summary>
        /// Builds a new search view model whose link field reports the given history; a null
        /// history means no process is linked yet.
        /// </summary>
        private LinkExistingProcessViewModel LinkExistingProcess(ILinkFieldHistory history)
        {
            var linkTemplate = Stub<ILinkFieldTemplate<IIssueFieldTemplate>>.Create().Returns("get_Template", _template).Object;
            var controller = new IssueEditLinkFieldController(new RecordingLogger(), _helper.Object, new IssueFieldHistoryMetaDataFactory(), linkTemplate, _field);
            var scheduler = new ImmediateSchedulerProvider();
            // The last factory returns a ProcessUnifiedSearchViewModel created without running any
            // constructor, so none of its dependencies are needed and all its fields hold default
            // values.
            return New<LinkExistingProcessViewModel>(
                new LinkFieldWrapper(null, null, linkTemplate, controller, Observable.Return(history), Observable.Return(true)),
                _search.Object,
                new Func<ISearchWithFieldFilterBuilder<IProcess>>(() => new SearchWithFieldFilterBuilder<IProcess>()),
                new Func<IProcessContext, ProcessSummaryViewModel>(c => New<ProcessSummaryViewModel>(c)),
                new Func<ProcessSummaryViewModel, IObservable<bool>, SelectableItemViewModelWrapper<ProcessSummaryViewModel>>((p, s) => new SelectableItemViewModelWrapper<ProcessSummaryViewModel>(p, scheduler, s)),
                new Func<ISubcategory, IProcessUnifiedSearchViewModelDelegate, ProcessUnifiedSearchViewModel>((_, _) =>
                    (ProcessUnifiedSearchViewModel)RuntimeHelpers.GetUninitializedObject(typeof(ProcessUnifiedSearchViewModel))));
        }

        private static IProcess Process(string id) => Stub<IProcess>.Create().Returns("get_Id", id).Object;
    }
}
