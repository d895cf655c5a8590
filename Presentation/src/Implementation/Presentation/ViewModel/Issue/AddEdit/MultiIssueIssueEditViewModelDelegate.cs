/*
 * Backs the issue add/edit screen when one set of edits applies to several issues at once. Reads
 * such as the template, current status, field view models and title come from the first context,
 * while delete, the edit-permission check and saving apply to every context. Saving runs in two
 * passes: each issue first gets its own copy of the field history infos, in which newly added
 * document links point to documents stored for that issue, and then the histories are written
 * issue by issue. The auto-fill service is built from the same contexts the first time it is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Presentation.Contract.Context;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.Field;
using ReactiveUI;
using Common.Extension;
using Business.Contract.Manager.Document;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Document;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Permission.Issue;
using Business.Contract.Service.Document;
using Business.Contract.Service.Issue;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Model.Issue;
using Common.Collection;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using DynamicData;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Helper.Permission;
using Presentation.Extension.Helper.Permission;
using Presentation.ViewModel.Issue;
using Business.Contract.Service.Permission.Issue;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit
{
   /// <summary>
   /// Issue edit delegate that spreads one edit session over a list of issue contexts, with the
   /// first context acting as the main one.
   /// </summary>
   public class MultiIssueIssueEditViewModelDelegate : BaseIssueEditViewModelDelegate
   {
      /// <summary>
      /// Snapshot taken at construction, so repeated enumeration sees the same contexts in the same
      /// order; the first entry is the main context.
      /// </summary>
      private readonly IReadOnlyList<IIssueContext> _issueContexts;
      /// <summary>
      /// Defers calling the auto-fill factory until IssueAutoFillService is first read; Lazy then
      /// returns that same instance on later reads.
      /// </summary>
      private readonly Lazy<IIssueAutoFillService> _lazyIssueAutoFillService;
      private readonly ILinkedDocumentService _linkedDocumentService;
      private readonly ILinkedDocumentDocumentManager _linkedDocumentDocumentManager;
      private readonly IIssueFieldHistoryMetaDataFactory _issueFieldHistoryMetaDataFactory;
      /// <summary>
      /// Receives all contexts plus the stream of field view models, so the status view can act on
      /// every issue.
      /// </summary>
      private readonly Func<IEnumerable<IIssueContext>, IObservable<IEnumerable<BaseIssueEditFieldViewModel>>, AddIssueStatusViewModel> _addIssueStatusViewModelFactory;
      private readonly Func<IEnumerable<IIssueContext>, IIssueAutoFillService> _issueAutoFillServiceFactory;

      /// <summary>
      /// Hands the shared services and field factories to the base class and checks only the
      /// dependencies this class adds.
      /// </summary>
      public MultiIssueIssueEditViewModelDelegate(
         ILogger logger, 
         ISchedulerProvider schedulerProvider,
         IIssueService issueService,
         IIssueStatusService issueStatusService,
         IIssueFieldService issueFieldService,
         IPermissionContextHelper permissionContextHelper,
         IIssuePermissionService issuePermissionService,
         Func<IIssueFieldTemplate, IssueEditCheckboxFieldViewModel> issueEditCheckboxFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditCreatedByTeamFieldViewModel> issueEditCreatedByTeamFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditCreatedByUserFieldViewModel> issueEditCreatedByUserFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditCreatedDateFieldViewModel> issueEditCreatedDateFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditDateFieldViewModel> issueEditDateFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditDateTimeFieldViewModel> issueEditDateTimeFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditDecimalFieldViewModel> issueEditDecimalFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditImageFieldViewModel> issueEditImageFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditIntegerFieldViewModel> issueEditIntegerFieldViewModelFactory,
         Func<IIssueFieldTemplate, IIssue, IssueEditLinkFieldViewModel> issueEditLinkFieldViewModelFactory,
         Func<IIssueFieldTemplate, ObservableDictionary<string, IssueEditListFieldViewModel>, IssueEditListFieldViewModel> issueEditListFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditPassFailNaFieldViewModel> issueEditPassFailNaFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditReadOnlyDateFieldViewModel> issueEditReadOnlyDateFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditReadOnlyDateTimeFieldViewModel> issueEditReadOnlyDateTimeFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditReadOnlyDecimalFieldViewModel> issueEditReadOnlyDecimalFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditReadOnlyImageFieldViewModel> issueEditReadOnlyImageFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditReadOnlyIntegerFieldViewModel> issueEditReadOnlyIntegerFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditReadOnlyTextFieldViewModel> issueEditReadOnlyTextFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditReadOnlyTimeFieldViewModel> issueEditReadOnlyTimeFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditSignatureFieldViewModel> issueEditSignatureFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditTeamListFieldViewModel> issueEditTeamListFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditTextFieldViewModel> issueEditTextFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditTimeFieldViewModel> issueEditTimeFieldViewModelFactory,
         Func<IIssueFieldTemplate, IssueEditUserListFieldViewModel> issueEditUserListFieldViewModelFactory,
         ILinkedDocumentService linkedDocumentService,
         ILinkedDocumentDocumentManager linkedDocumentDocumentManager,
         IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
         Func<IEnumerable<IIssueContext>, IObservable<IEnumerable<BaseIssueEditFieldViewModel>>, AddIssueStatusViewModel> addIssueStatusViewModelFactory,
         Func<IEnumerable<IIssueContext>, IIssueAutoFillService> issueAutoFillServiceFactory,
         IEnumerable<IIssueContext> issueContexts) : base(
         logger,
         schedulerProvider,
         issueService,
         issueStatusService,
         issueFieldService,
         permissionContextHelper,
         issuePermissionService,
         issueEditCheckboxFieldViewModelFactory,
         issueEditCreatedByTeamFieldViewModelFactory,
         issueEditCreatedByUserFieldViewModelFactory,
         issueEditCreatedDateFieldViewModelFactory,
         issueEditDateFieldViewModelFactory,
         issueEditDateTimeFieldViewModelFactory,
         issueEditDecimalFieldViewModelFactory,
         issueEditImageFieldViewModelFactory,
         issueEditIntegerFieldViewModelFactory,
         issueEditLinkFieldViewModelFactory,
         issueEditListFieldViewModelFactory,
         issueEditPassFailNaFieldViewModelFactory,
         issueEditReadOnlyDateFieldViewModelFactory,
         issueEditReadOnlyDateTimeFieldViewModelFactory,
         issueEditReadOnlyDecimalFieldViewModelFactory,
         issueEditReadOnlyImageFieldViewModelFactory,
         issueEditReadOnlyIntegerFieldViewModelFactory,
         issueEditReadOnlyTextFieldViewModelFactory,
         issueEditReadOnlyTimeFieldViewModelFactory,
         issueEditSignatureFieldViewModelFactory,
         issueEditTeamListFieldViewModelFactory,
         issueEditTextFieldViewModelFactory,
         issueEditTimeFieldViewModelFactory,
         issueEditUserListFieldViewModelFactory )
      {
         linkedDocumentService.AssertNotNull(nameof(linkedDocumentService));
         linkedDocumentDocumentManager.AssertNotNull(nameof(linkedDocumentDocumentManager));
         issueFieldHistoryMetaDataFactory.AssertNotNull(nameof(issueFieldHistoryMetaDataFactory));
         addIssueStatusViewModelFactory.AssertNotNull(nameof(addIssueStatusViewModelFactory));
         issueAutoFillServiceFactory.AssertNotNull(nameof(issueAutoFillServiceFactory));
         issueContexts.AssertNotNull(nameof(issueContexts));

         _linkedDocumentService = linkedDocumentService;
         _linkedDocumentDocumentManager = linkedDocumentDocumentManager;
         _issueFieldHistoryMetaDataFactory = issueFieldHistoryMetaDataFactory;
         _addIssueStatusViewModelFactory = addIssueStatusViewModelFactory;
         _issueAutoFillServiceFactory = issueAutoFillServiceFactory;

         // Copied once so later members can use Count and index access and are not affected if the
         // caller's sequence changes.
         _issueContexts = issueContexts.ToList();

         // The lambda reads the fields assigned above, so it must not be invoked before the
         // constructor has set them.
         _lazyIssueAutoFillService = new Lazy<IIssueAutoFillService>(() => _issueAutoFillServiceFactory(_issueContexts));
      }

      /// <summary>
      /// Taken from the main issue only; the other issues' templates are not consulted.
      /// </summary>
      public override IIssueTemplate IssueTemplate { get => MainIssueContext.Issue.IssueTemplate;}
      public override IIssueAutoFillService IssueAutoFillService { get => _lazyIssueAutoFillService.Value;}

      /// <summary>
      /// Enumerable.First throws on an empty list, so every member that goes through
      /// MainIssueContext needs at least one context.
      /// </summary>
      protected IIssueContext MainIssueContext => _issueContexts.First(); 

      /// <summary>
      /// Uses the base class's parameterless field view model stream, which, through the override
      /// below, is built from the main issue.
      /// </summary>
      public override AddIssueStatusViewModel CreateAddIssueStatusViewModel() => _addIssueStatusViewModelFactory(_issueContexts, ObserveIssueEditFieldViewModels());

      /// <summary>
      /// Starts the removal of every issue at once; the returned task finishes when all removals
      /// finish and is faulted if any of them fails.
      /// </summary>
      public override Task DeleteIssueAsync() => Task.WhenAll(_issueContexts.Select(ctx => IssueService.RemoveIssueAsync(ctx.Issue)));

      /// <summary>
      /// For each subscriber, captures one permission context per issue and combines their Edit
      /// checks, so the result is true only when every issue allows editing. CombineLatest waits
      /// until each issue has reported once; with three issues reporting true, true, false it emits
      /// false, and emits true once the third turns true.
      /// </summary>
      public override IObservable<bool> ObserveCanEdit() => Observable.Create<bool>(obs =>
      {
         // Holds both the captured permission contexts and the inner subscription, so disposing
         // the subscription releases all of them.
         var disposables = new CompositeDisposable();
         // The Select is lazy, so each permission context is captured and added to disposables
         // when CombineLatest enumerates the sources.
         _issueContexts.Select(ctx =>
            PermissionContextHelper.CaptureContext()
               .WithIssueContext(ctx)
               .DisposeWith(disposables))
               .Select(ctx => IssuePermissionService.IsActionAllowed(IssuePermissionAction.Edit, ctx))
               .CombineLatest(canEdit => canEdit.All(x => x))
               .DistinctUntilChanged()
               .Subscribe(obs)
               .DisposeWith(disposables);
         return disposables;
      });

      /// <summary>
      /// Status follows only the main issue; when it has no status history yet, null is emitted.
      /// </summary>
      public override IObservable<IIssueStatus> ObserveCurrentStatus() => 
         IssueStatusService.ObserveLatestIssueStatusHistory(MainIssueContext.Issue).Select(h => h?.IssueStatus);

      /// <summary>
      /// Field view models are built from the main issue alone, and values entered in them are
      /// later saved to every issue.
      /// </summary>
      public override IObservable<IEnumerable<BaseIssueEditFieldViewModel>> ObserveIssueEditFieldViewModels(IObservable<bool> disableField)
      {
         var issue = MainIssueContext.Issue;
         return ObserveIssueEditFieldViewModels(issue, disableField);
      } 

      /// <summary>
      /// With one context, the title depends on the mode. With more than one, the multi-instance
      /// add title is used whatever the mode, for example with 3 contexts the count 3 and the
      /// subcategory title are formatted in.
      /// </summary>
      public override IObservable<string> ObserveTitle(IssueEditViewModel.Mode mode)
      {
         var subcategory = MainIssueContext.Issue.IssueTemplate.Subcategory;
         if (_issueContexts.Count == 1)
         {
            return mode == IssueEditViewModel.Mode.Edit
               ? Observable.Return(string.Format(Strings.IssueEditEditIssueViewTitle, subcategory.Title))
               : Observable.Return(string.Format(Strings.IssueEditAddIssueViewTitle, subcategory.Title));
         }
         return Observable.Return(string.Format(Strings.IssueEditAddIssueMultiInstancesViewTitle, _issueContexts.Count, subcategory.Title));
      }

      /// <summary>
      /// Materialized once so each issue is decorated from the same list and the sequence is not
      /// enumerated again per issue.
      /// </summary>
      protected override Task SaveFieldsValueAsync(IEnumerable<IIssueFieldHistoryInfo> issueFieldHistoryInfos)
      {
         var fieldHistoryInfoList = issueFieldHistoryInfos.ToList();
         return Task.Run(async () =>
         {
            //Decorate each issue Field History Info and save ones that require decoration first...
            var decoratedFieldHistories = new List<(IIssueContext Context, IEnumerable<IIssueFieldHistoryInfo>)>();
            // All issues are decorated before any history is saved, so an exception during
            // decoration stops the task before any field history is written, even though documents
            // copied for earlier issues remain stored.
            foreach (var ctx in _issueContexts)
            {
               // Each issue gets its own list, because document ids in link metadata are rewritten
               // per issue.
               var decoratedFieldHistory = await DecorateIssueFieldHistoryInfoAsync(ctx.Issue, fieldHistoryInfoList);
               decoratedFieldHistories.Add(new ValueTuple<IIssueContext, IEnumerable<IIssueFieldHistoryInfo>>(ctx, decoratedFieldHistory));
            }

            //Save those changes! 
            foreach (var h in decoratedFieldHistories)
            {
               // The tuple's second element is unnamed, so Item1 and Item2 are used.
               var ctx = h.Item1;
               var infos = h.Item2;
               // Saves run one after another in context order; a failure ends the task and the
               // remaining issues are not saved.
               await IssueFieldService.AddIssueFieldHistoriesAsync(ctx.Issue, infos);
            }
         });
      }

      /// <summary>
      /// Returns a list with the same count and order as the input. Link-field entries whose
      /// metadata adds documents not yet ever linked to this issue's field are replaced by a copy
      /// that points at documents stored for this issue; all other entries are passed through
      /// unchanged.
      /// </summary>
      private async Task<IEnumerable<IIssueFieldHistoryInfo>> DecorateIssueFieldHistoryInfoAsync(IIssue issue, IReadOnlyList<IIssueFieldHistoryInfo> issueFieldHistoryInfos)
      {
         var mutatedFieldHistoryInfoList = new List<IIssueFieldHistoryInfo>(issueFieldHistoryInfos.Count);
         foreach (var h in issueFieldHistoryInfos)
         {
            if (h.IssueFieldTemplate.ContentType == IssueFieldTemplateContentType.Link)
            {
               // Only string-valued infos carrying link metadata can be rebuilt; anything else
               // falls through to the unchanged add at the end.
               if (h is IIssueFieldHistoryInfo<string> stringIssueFieldHistoryInfo &&  h.MetaData is ILinkIssueFieldHistoryMetaData linkIssueFieldHistoryMetaData)
               {
                  // Only document links are considered; issue and process links in the same
                  // metadata are left as they are.
                  var linkMetaDataChanges = linkIssueFieldHistoryMetaData.Changes.Where(c => c.Type == LinkType.Document).ToList();
                  if (linkMetaDataChanges != null && linkMetaDataChanges.Count > 0)
                  {
                     // Values of Add actions only; the hash set collapses duplicate ids.
                     var addedLinkedDocuments = linkMetaDataChanges.Where(e => e.Action == LinkAction.Add).Select(e => e.Value).ToHashSet();

                     // Identifies this issue's field, the target under which copied documents are
                     // stored.
                     var linkFieldInfo = new LinkFieldInfo() {ItemType = ItemType.Issue, FieldTemplateId = h.IssueFieldTemplate.Id, ItemId = issue.Id};
                     // Ids of every document that was ever linked to this field on this issue.
                     var alreadyLinkedDocuments = (await _linkedDocumentService.GetAllEverLinkedDocumentsAsync(linkFieldInfo)).Select(d => d.Id).ToHashSet();

                     // Also true when the changes contain only removals, since All over an empty
                     // set is true; e.g. added {A, B} with already {A, B, C} leaves the entry
                     // unchanged.
                     if (addedLinkedDocuments.All(alreadyLinkedDocuments.Contains))
                     {
                        mutatedFieldHistoryInfoList.Add(h);
                        continue;
                     }

                     // Maps a source document id to the copy stored for this issue.
                     var linkedDocumentMapping = new Dictionary<string, ILinkedDocument>();
                     // The lookup uses the whole added set, so once any added id is new, every
                     // added document returned here is copied for this issue.
                     var alreadyExistingLinkedDocuments = await _linkedDocumentService.GetDocumentsFromIdsAsync(addedLinkedDocuments);
                     foreach (var alreadyExistingLinkedDocument in alreadyExistingLinkedDocuments)
                     {
                        // Stores a new document under this issue's field with the source's name,
                        // format and size, and its content read through the document manager.
                        var linkedDocument = await _linkedDocumentService.AddOrUpdateDocumentAsync(linkFieldInfo, new LinkedDocumentInfo()
                        {
                           Name = alreadyExistingLinkedDocument.Name, FileFormat = alreadyExistingLinkedDocument.FileFormat, FileSize = alreadyExistingLinkedDocument.FileSize,
                           DocumentStream = await _linkedDocumentDocumentManager.GetDocumentStreamAsync(alreadyExistingLinkedDocument),
                        });
                        linkedDocumentMapping.Add(alreadyExistingLinkedDocument.Id, linkedDocument);
                     }
                     // Rebuilds the metadata with issue and process ids unchanged, document ids
                     // swapped to the copy's id where mapped, and document changes rewritten the
                     // same way; e.g. an Add of "A" mapped to copy "A2" becomes an Add of "A2".
                     var fieldHistoryMetaData = _issueFieldHistoryMetaDataFactory.CreateLinkIssueFieldHistoryMetaData(
                        linkIssueFieldHistoryMetaData.IssueIds, linkIssueFieldHistoryMetaData.ProcessIds, 
                        linkIssueFieldHistoryMetaData.DocumentIds.Select(id => linkedDocumentMapping.TryGetValue(id, out var linkedDocument) ? linkedDocument.Id : id),
                        linkIssueFieldHistoryMetaData.Changes.Select(change => change.Type == LinkType.Document && linkedDocumentMapping.TryGetValue(change.Value, out var linkedDocument) ? new LinkEvent
                        {
                           Action = change.Action, Type = change.Type, Value = linkedDocument.Id
                        } : change), null);
                     // Keeps the field template and string value; only the metadata is replaced.
                     var newFieldHistoryInfo = new StringBasedIssueFieldHistoryInfo(h.IssueFieldTemplate, stringIssueFieldHistoryInfo.Value, fieldHistoryMetaData);

                     mutatedFieldHistoryInfoList.Add(newFieldHistoryInfo);
                     continue;
                  }
               }
            }
            // Reached by non-link fields, infos of another shape, and link infos with no document
            // changes.
            mutatedFieldHistoryInfoList.Add(h);
         }
         return mutatedFieldHistoryInfoList;
      }
   }
}
