/*
 * Builds the plan viewer's legend for this view model. It loads the current issue and process
 * templates, asks the legend image provider to render images for them, and turns those images into
 * a tree of legend item view models grouped into titled sections. Loading and image generation run
 * inside Task.Run, and section assembly runs on the main thread scheduler. The finished root list
 * is pushed through one subject, exposed as LegendListViewModelObservable, and every list view
 * model built here receives that same subject as its observer argument. The load subscription and
 * the root list are tied to the base class's Disposables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.Category;
using Business.Contract.Model.Common.Item.Template;
using Business.Contract.Model.Form;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Process;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Process;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using ReactiveUI;

namespace Presentation.ViewModel.PlanViewer.Legend
{
    public partial class PlanViewerLegendViewModel : BaseViewModel
    {
        private readonly IIssueService _issueService;
        private readonly IProcessService _processService;
        private readonly IPlanViewerLegendImageProvider _planViewerLegendImageProvider;
        /// <summary>
        /// Builds a single legend entry from a title and a function that supplies its image stream;
        /// the root entry below passes a function returning null.
        /// </summary>
        private readonly Func<string, Func<System.IO.Stream>, PlanViewerLegendItemViewModel> _planViewerLegendItemViewModelFactory;
        /// <summary>
        /// Builds a list view model from a header item, an optional collection of titled sections
        /// (null for leaf lists), and the observer that every list built here receives.
        /// </summary>
        private readonly Func<PlanViewerLegendItemViewModel, System.Collections.ObjectModel.ReadOnlyObservableCollection<IGrouping<string, IPlanViewerLegendItemViewModel>>, IObserver<IPlanViewerLegendItemViewModel>, PlanViewerLegendListViewModel> _planViewerLegendListViewModelFactory;
        private readonly Func<PlanViewerLegendItemViewModel, System.Collections.ObjectModel.ReadOnlyObservableCollection<PlanViewerIssueTemplateLegendGroupViewModel.IssueTemplateLegendGroupInfo>, PlanViewerIssueTemplateLegendGroupViewModel> _planViewerIssueTemplateLegendGroupViewModelFactory;
        private readonly Func<PlanViewerLegendItemViewModel, System.Collections.ObjectModel.ReadOnlyObservableCollection<PlanViewerProcessTemplateLegendGroupViewModel.ProcessTemplateLegendGroupInfo>, PlanViewerProcessTemplateLegendGroupViewModel> _planViewerProcessTemplateLegendGroupViewModelFactory;
        /// <summary>
        /// Shared by the whole legend tree: the pipeline publishes the root list through it, and
        /// each list view model gets it as its observer. A plain Subject does not replay, so a
        /// subscriber that arrives after a value was published does not see that value.
        /// </summary>
        private readonly ISubject<IPlanViewerLegendItemViewModel> _planViewerLegendListViewModelSubject;

        public PlanViewerLegendViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueService issueService,
            IProcessService processService,
            IPlanViewerLegendImageProvider planViewerLegendImageProvider,
            Func<string, Func<System.IO.Stream>, PlanViewerLegendItemViewModel> planViewerLegendItemViewModelFactory,
            Func<PlanViewerLegendItemViewModel, System.Collections.ObjectModel.ReadOnlyObservableCollection<IGrouping<string, IPlanViewerLegendItemViewModel>>, IObserver<IPlanViewerLegendItemViewModel>, PlanViewerLegendListViewModel> planViewerLegendListViewModelFactory,
            Func<PlanViewerLegendItemViewModel, System.Collections.ObjectModel.ReadOnlyObservableCollection<PlanViewerIssueTemplateLegendGroupViewModel.IssueTemplateLegendGroupInfo>, PlanViewerIssueTemplateLegendGroupViewModel> planViewerIssueTemplateLegendGroupViewModelFactory,
            Func<PlanViewerLegendItemViewModel, System.Collections.ObjectModel.ReadOnlyObservableCollection<PlanViewerProcessTemplateLegendGroupViewModel.ProcessTemplateLegendGroupInfo>, PlanViewerProcessTemplateLegendGroupViewModel> planViewerProcessTemplateLegendGroupViewModelFactory)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Each injected dependency is checked before any is stored, so a missing one fails
            // construction before the load pipeline below is started.
            issueService.AssertNotNull(nameof(issueService));
            processService.AssertNotNull(nameof(processService));
            planViewerLegendImageProvider.AssertNotNull(nameof(planViewerLegendImageProvider));
            planViewerLegendItemViewModelFactory.AssertNotNull(nameof(planViewerLegendItemViewModelFactory));
            planViewerLegendListViewModelFactory.AssertNotNull(nameof(planViewerLegendListViewModelFactory));
            planViewerIssueTemplateLegendGroupViewModelFactory.AssertNotNull(nameof(planViewerIssueTemplateLegendGroupViewModelFactory));
            planViewerProcessTemplateLegendGroupViewModelFactory.AssertNotNull(nameof(planViewerProcessTemplateLegendGroupViewModelFactory));

            _issueService = issueService;
            _processService = processService;
            _planViewerLegendImageProvider = planViewerLegendImageProvider;
            _planViewerLegendItemViewModelFactory = planViewerLegendItemViewModelFactory;
            _planViewerLegendListViewModelFactory = planViewerLegendListViewModelFactory;
            _planViewerIssueTemplateLegendGroupViewModelFactory = planViewerIssueTemplateLegendGroupViewModelFactory;
            _planViewerProcessTemplateLegendGroupViewModelFactory = planViewerProcessTemplateLegendGroupViewModelFactory;
            // The subject must exist before the pipeline subscribes, because the subscription's
            // handler publishes into it.
            _planViewerLegendListViewModelSubject = new Subject<IPlanViewerLegendItemViewModel>();

            // Generate the legend along with its images from the current issue and process template information.
            ObservableEx.CombineLatest(
                    _issueService.GetAllCurrentIssueTemplateInfoAsync().ToObservable(), 
                    _processService.GetAllCurrentProcessTemplateInfoAsync().ToObservable())
                .Select(x =>
                {
                    // The combined value arrives as a pair, one element from each service call,
                    // and is deconstructed here.
                    var (issueTemplateInfos, processTemplateInfos) = x;

                    // Each combined value is mapped to a Task, and Switch flattens the resulting
                    // tasks into results. The template mapping and image generation run inside
                    // Task.Run, off the calling thread.
                    return Task.Run(async () =>
                    {
                        // These are deferred LINQ queries, not lists. The image provider
                        // enumerates them, and the ToDictionary calls in the subscriber enumerate
                        // them again, so each pass creates fresh wrapper objects.
                        var issueTemplates = issueTemplateInfos
                            .Select(info => new IssueTemplateInfo
                            {
                                ItemTemplate = info.IssueTemplate,
                                ItemStatuses = info.IssueStatuses,
                            });

                        // A process template wrapper carries only the template, with no statuses.
                        var processTemplates = processTemplateInfos
                            .Select(info => new ProcessTemplateInfo
                            {
                                ItemTemplate = info.ProcessTemplate,
                            });

                        // Flattens form templates across all process templates, tagging each with
                        // the Id of its owning process template. For example, a process template
                        // with two form templates yields two entries that share one
                        // ProcessTemplateId.
                        var formTemplates = processTemplateInfos
                            .SelectMany(processTemplateInfo => processTemplateInfo.FormTemplates.Select(formTemplateInfo => new FormTemplateInfo
                            {
                                ProcessTemplateId = processTemplateInfo.ProcessTemplate.Id,
                                ItemStatuses = formTemplateInfo.FormStatuses,
                                ItemTemplate = formTemplateInfo.FormTemplate
                            }));

                        // The result is a sequence of legend images, each with a Type that the
                        // subscriber uses to sort it into a section.
                        var images = await _planViewerLegendImageProvider.GenerateLegendImagesAsync(issueTemplates, processTemplates, formTemplates);

                        // The template queries are returned along with the images, so the
                        // main-thread handler can match images back to their templates.
                        return (issueTemplates, processTemplates, formTemplates, images);
                    });
                })
                .Switch()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(x =>
                {
                    // Setup lookup dictionaries for templates.                
                    var (issueTemplateInfos, processTemplateInfos, _, images) = x;
                    // ToDictionary throws an ArgumentException if two templates share an Id. These
                    // lookups are used only to resolve item-template-group images to their
                    // templates.
                    var issueTemplateInfoIndexedByTemplateId = issueTemplateInfos.ToDictionary(t => t.ItemTemplate.Id);
                    var processTemplateInfoIndexedByTemplateId = processTemplateInfos.ToDictionary(t => t.ItemTemplate.Id);

                    // Create lookup of image group by type.
                    var legendItemImagePermutationsIndexedByType = images.GroupBy(i => i.Type)
                        .ToDictionary(group => group.Key, group => group.ToList());

                    // Sections are appended in a fixed order: one section per category, then the
                    // multiple-items section when its images exist, then the Other section.
                    var legendItems = new System.Collections.ObjectModel.ObservableCollection<IGrouping<string, IPlanViewerLegendItemViewModel>>();

                    // Populate items based on customly positioned items.
                    if (legendItemImagePermutationsIndexedByType.TryGetValue(LegendType.ItemTemplateGroup, out var itemTemplatePermutationLegendImages))
                    {
                        // Resolves each group image to its template by Id, and the template's
                        // Title must also equal the image's TemplateTitle. An image with no match,
                        // or with a matching Id but a different title, keeps a null Subcategory
                        // and is dropped by the filter below.
                        var classifiedLegendItemTemplatePermutationLegendImages = itemTemplatePermutationLegendImages
                            .Where(l => l is IItemTemplateGroupLegendImage)
                            .Cast<IItemTemplateGroupLegendImage>()
                            .Select(groupLegendImage =>
                            {
                                Business.Contract.Model.Category.ISubcategory subcategory = null;
                                bool isCustomlyPositioned = false;
                                object itemTemplateInfo = null;

                                // The issue lookup is tried first, so when an issue template and a
                                // process template share both Id and title, the image is
                                // classified as an issue template.
                                if (issueTemplateInfoIndexedByTemplateId.TryGetValue(groupLegendImage.Id, out var issueTemplateInfo)
                                    && issueTemplateInfo.ItemTemplate.Title == groupLegendImage.TemplateTitle)
                                {
                                    subcategory = issueTemplateInfo.ItemTemplate.Subcategory;
                                    // Whether an entry counts as custom-positioned comes from the
                                    // template's display template, not from the image.
                                    isCustomlyPositioned = issueTemplateInfo.ItemTemplate.IssueDisplayTemplate.CustomPositioning;
                                    itemTemplateInfo = issueTemplateInfo;
                                }
                                else if (processTemplateInfoIndexedByTemplateId.TryGetValue(groupLegendImage.Id, out var processTemplateInfo)
                                    && processTemplateInfo.ItemTemplate.Title == groupLegendImage.TemplateTitle)
                                {
                                    subcategory = processTemplateInfo.ItemTemplate.Subcategory;
                                    isCustomlyPositioned = processTemplateInfo.ItemTemplate.ProcessDisplayTemplate.CustomPositioning;
                                    itemTemplateInfo = processTemplateInfo;
                                }

                                // ItemTemplateInfo is typed as object, so the builder below tells
                                // issue templates from process templates with type tests.
                                return (Subcategory: subcategory, ItemTemplateInfo: itemTemplateInfo, IsCustomlyPositioned: isCustomlyPositioned, GroupLegendImage: groupLegendImage);
                            });

                        // Only resolved images whose template has a subcategory and uses custom
                        // positioning appear in the category sections.
                        var validClassifiedLegendItemTemplatePermutationLegendImages = classifiedLegendItemTemplatePermutationLegendImages
                            .Where(x => x.Subcategory != null && x.IsCustomlyPositioned);

                        // Categories are grouped with a comparer built from the category Id and
                        // ordered by category Sort. Inside a section, entries are ordered by
                        // subcategory Sort, then by template title. For example, titles B and A
                        // under Sort 1 and C under Sort 0 come out as C, A, B.
                        foreach (var group in validClassifiedLegendItemTemplatePermutationLegendImages
                            .GroupBy(x => x.Subcategory.Category, LambdaEqualityComparer.Create<ICategory, string>(s => s.Id))
                            .OrderBy(kvp => kvp.Key.Sort).ToList())
                        {
                            // Each section is titled with its category title.
                            legendItems.Add(new ReadOnlyObservableGrouping<string, IPlanViewerLegendItemViewModel>(
                                group.Key.Title,
                                new System.Collections.ObjectModel.ReadOnlyObservableCollection<IPlanViewerLegendItemViewModel>(new System.Collections.ObjectModel.ObservableCollection<IPlanViewerLegendItemViewModel>(group.OrderBy(g => g.Subcategory.Sort).ThenBy(g => g.GroupLegendImage.TemplateTitle)
                                .Select(g =>
                                {
                                    var groupLegendImage = g.GroupLegendImage;
                                    // The header entry of each group shows the template title and
                                    // the group image.
                                    var legendItemViewModel = _planViewerLegendItemViewModelFactory(groupLegendImage.TemplateTitle, groupLegendImage.ImageStream);

                                    // For an issue template, each status image becomes one entry
                                    // that carries every status title from all of its legend
                                    // groups, flattened into a single list.
                                    if (g.ItemTemplateInfo is IIssueTemplateInfo)
                                    {
                                        return (IPlanViewerLegendItemViewModel) _planViewerIssueTemplateLegendGroupViewModelFactory(
                                            legendItemViewModel,
                                            new System.Collections.ObjectModel.ReadOnlyObservableCollection<PlanViewerIssueTemplateLegendGroupViewModel.IssueTemplateLegendGroupInfo>(
                                                new System.Collections.ObjectModel.ObservableCollection<PlanViewerIssueTemplateLegendGroupViewModel.IssueTemplateLegendGroupInfo>(groupLegendImage.StatusLegendImages.Select(i =>
                                                    new PlanViewerIssueTemplateLegendGroupViewModel.IssueTemplateLegendGroupInfo(
                                                        i.ImageStream,
                                                        i.LegendGroups.SelectMany(c => c.Items).Select(s => s.StatusTitle).ToList()))
                                                    )));
                                    }
                                    else if (g.ItemTemplateInfo is IProcessTemplateInfo)
                                    {
                                        // For a process template, each status image keeps its
                                        // legend groups apart, one per form template title, and
                                        // each group lists that group's status titles.
                                        return _planViewerProcessTemplateLegendGroupViewModelFactory(
                                            legendItemViewModel, 
                                            new System.Collections.ObjectModel.ReadOnlyObservableCollection<PlanViewerProcessTemplateLegendGroupViewModel.ProcessTemplateLegendGroupInfo>(
                                                new System.Collections.ObjectModel.ObservableCollection<PlanViewerProcessTemplateLegendGroupViewModel.ProcessTemplateLegendGroupInfo>(groupLegendImage.StatusLegendImages.Select(i =>
                                                    new PlanViewerProcessTemplateLegendGroupViewModel.ProcessTemplateLegendGroupInfo(
                                                        i.ImageStream,
                                                        i.LegendGroups.Select(d => new PlanViewerProcessTemplateLegendGroupViewModel.FormTemplateLegendGroupInfo(d.TemplateTitle,
                                                            d.Items.Select(s => s.StatusTitle).ToList())))
                                                    ))));
                                    }

                                    // Entries that are neither issue nor process templates yield
                                    // null, and the Where below removes them.
                                    return null;
                                })
                                .Where(item => item != null)))));
                        }
                    }

                    // The multiple-items section is added only when both ItemNote and ItemPin
                    // images exist. Only the first image of each type is used, so further
                    // permutations of either type are ignored.
                    if (legendItemImagePermutationsIndexedByType.TryGetValue(LegendType.ItemNote, out var formItemTemplatePermutationLegendImages)
                        && legendItemImagePermutationsIndexedByType.TryGetValue(LegendType.ItemPin, out var issueItemTemplatePermutationLegendImages))
                    {
                        // Wraps an image as a leaf list view model titled as custom-positioned
                        // items. It is applied to the ItemPin image.
                        PlanViewerLegendListViewModel CreatePlanViewerLegendListViewModelFromLegendImages(ILegendImage l)
                        {
                            var legendItemViewModel = _planViewerLegendItemViewModelFactory(
                                Presentation.Resources.i18n.Strings.PlanViewerLegendItemsMultipleCustomPositionedItemsTitle,
                                l.ImageStream);

                            return ConvertPlanViewerLegendItemToPlanViewerLegendListViewModel(legendItemViewModel);
                        }

                        // Wraps an image as a leaf list view model titled as location-based items.
                        // It is applied to the ItemNote image.
                        PlanViewerLegendListViewModel CreatePlanViewerLegendListViewModelFromLocationBasedLegendImages(ILegendImage l)
                        {
                            var legendItemViewModel = _planViewerLegendItemViewModelFactory(
                                Presentation.Resources.i18n.Strings.PlanViewerLegendItemsMultipleLocationBasedPositionedItemsTitle,
                                l.ImageStream);

                            return ConvertPlanViewerLegendItemToPlanViewerLegendListViewModel(legendItemViewModel);
                        }

                        // The ItemPin entry is listed before the ItemNote entry in this section.
                        legendItems.Add(new ReadOnlyObservableGrouping<string, IPlanViewerLegendItemViewModel>(
                            Presentation.Resources.i18n.Strings.PlanViewerLegendMultipleItemsSectionTitle,
                            new System.Collections.ObjectModel.ReadOnlyObservableCollection<IPlanViewerLegendItemViewModel>(new System.Collections.ObjectModel.ObservableCollection<IPlanViewerLegendItemViewModel>(Enumerable.Concat(issueItemTemplatePermutationLegendImages.Take(1).Select(CreatePlanViewerLegendListViewModelFromLegendImages),
                                formItemTemplatePermutationLegendImages.Take(1).Select(CreatePlanViewerLegendListViewModelFromLocationBasedLegendImages))))));
                    }

                    // Create legend items for other positioned items.
                    legendItems.Add(new ReadOnlyObservableGrouping<string, IPlanViewerLegendItemViewModel>(
                        Presentation.Resources.i18n.Strings.PlanViewerLegendOtherSectionTitle,
                        new System.Collections.ObjectModel.ReadOnlyObservableCollection<IPlanViewerLegendItemViewModel>(
                            new System.Collections.ObjectModel.ObservableCollection<IPlanViewerLegendItemViewModel>(Enumerable.Select(
                                Enumerable.Concat(
                                    images.Where(l => l.Type == LegendType.Location)
                                        .Take(1).Select(l => _planViewerLegendItemViewModelFactory(Presentation.Resources.i18n.Strings.PlanViewerLegendItemLocationTitle, l.ImageStream)),
                                    images.Where(l => l.Type == LegendType.Drilldown)
                                        .Take(1).Select(l => _planViewerLegendItemViewModelFactory(Presentation.Resources.i18n.Strings.PlanViewerLegendItemDrilldownTitle, l.ImageStream))),
                                (l => ConvertPlanViewerLegendItemToPlanViewerLegendListViewModel(l))
                            ))))
                    );

                    // The root entry has a title and an image function that returns null. Its
                    // sections wrap the legendItems collection itself. The Other section added
                    // above is always present, and it is empty when the images include neither a
                    // Location nor a Drilldown type.
                    var planViewerLegendListViewModel = ConvertPlanViewerLegendItemToPlanViewerLegendListViewModel(
                        _planViewerLegendItemViewModelFactory(Presentation.Resources.i18n.Strings.PlanViewerLegendTitle, () => null),
                        new System.Collections.ObjectModel.ReadOnlyObservableCollection<IGrouping<string, IPlanViewerLegendItemViewModel>>(
                            legendItems
                        ));

                    // Only the root list is registered for disposal with this view model; the
                    // section entries are not added to Disposables here.
                    planViewerLegendListViewModel.DisposeWith(Disposables);

                    // One root list is published for each image result that reaches this handler.
                    _planViewerLegendListViewModelSubject.OnNext(planViewerLegendListViewModel);
                },
                ex =>
                {
                    // A failed load leaves the legend unpublished instead of surfacing on the main thread.
                    Logger.Error(ex);
                })
                .DisposeWith(Disposables);
        }

        /// <summary>
        /// Exposes the subject as an observable only, so outside code can subscribe but cannot
        /// publish into it.
        /// </summary>
        public IObservable<IPlanViewerLegendItemViewModel> LegendListViewModelObservable =>
            _planViewerLegendListViewModelSubject.AsObservable();

        /// <summary>
        /// Every list built here, whether root or leaf, receives the same shared subject as its
        /// observer. legendItems defaults to null for leaf lists that have no sections.
        /// </summary>
        private PlanViewerLegendListViewModel ConvertPlanViewerLegendItemToPlanViewerLegendListViewModel(PlanViewerLegendItemViewModel itemViewModel, System.Collections.ObjectModel.ReadOnlyObservableCollection<IGrouping<string, IPlanViewerLegendItemViewModel>> legendItems = null)
        {
            return _planViewerLegendListViewModelFactory.Invoke(itemViewModel, legendItems, _planViewerLegendListViewModelSubject);
        }

        private partial class IssueTemplateInfo : IIssueTemplateInfo
        {
            /// <summary>
            /// Wrappers that adapt the service results to the interfaces the image provider
            /// accepts; issue templates carry their statuses.
            /// </summary>
            public IIssueTemplate ItemTemplate { get; set; }
            public IEnumerable<IIssueStatus> ItemStatuses { get; set; }
        }

        private class ProcessTemplateInfo : IProcessTemplateInfo
        {
            /// <summary>
            /// The process template wrapper holds no statuses; statuses come from its form
            /// templates.
            /// </summary>
            public IProcessTemplate ItemTemplate { get; set; }
        }

        private partial class FormTemplateInfo : IFormTemplateInfo
        {
            /// <summary>
            /// Holds the Id of the process template this form template belongs to, set in the
            /// SelectMany above.
            /// </summary>
            public string ProcessTemplateId { get; set; }
            public IFormTemplate ItemTemplate { get; set; }
            public IEnumerable<IFormStatus> ItemStatuses { get; set; }
        }
    }
}
