/*
 * Builds the ordered list of search filters for processes. Each filter pairs a view model that the
 * user fills in with a lambda that turns the view model's current state into predicates on an
 * ISearchWithFieldFilterBuilder<IProcess>. The constructor only stores the services and view-model
 * factories, and all the work happens in GetFilters. Option lists come from async delegates handed
 * to each filter's SetUp, which call the user, team, drawing, location, process, form and
 * form-status services. The attached lambdas read their view model each time they run, so they see
 * the selection at that moment, not at creation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using Business.Contract.Model.Category;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Drawing;
using Business.Contract.Service.Form;
using Business.Contract.Service.Location;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Business.Contract.Service.Team;
using Business.Contract.Service.User;
using Common.Collection;
using Common.Extension;
using Common.Query;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Icon;
using Presentation.Contract.Manager;
using Presentation.Icon;
using Presentation.Resources.i18n;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.UnifiedSearch.Filter;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch
{
    /// <summary>
    /// Every filter yielded here targets IProcess builders. Many of them constrain linked entity
    /// types instead of the process itself, such as drawings, locations, tags, form statuses,
    /// assignees, controllers, scan records and forms.
    /// </summary>
    public class ProcessFinderUnifiedSearchFilterProvider : IUnifiedSearchFilterProvider
    {
        /// <summary>
        /// Gives the selected team and the logged-in user. These are read twice: through
        /// WhenAnyValue for the display text of the "my team" and "me" filters, and again inside
        /// their lambdas for the ids they match.
        /// </summary>
        private readonly IUserManager _userManager;
        private readonly IUserService _userService;
        private readonly ITeamService _teamService;

        private readonly IDrawingService _drawingService;

        /// <summary>
        /// Supplies both the grouped location list and the flat list of location tag strings.
        /// </summary>
        private readonly ILocationService _locationService;

        private readonly IProcessService _processService;

        private readonly IFormService _formService;
        /// <summary>
        /// Supplies the usable form statuses, scoped by subcategory when one is passed to
        /// GetFilters.
        /// </summary>
        private readonly IFormStatusService _formStatusService;

        /// <summary>
        /// Each of these providers takes a localized title and an icon and returns a new filter
        /// view model. GetFilters calls them once per filter on every enumeration, so one provider,
        /// such as the enum one, backs many distinct filters.
        /// </summary>
        private readonly Func<string, IFontBasedIcon, DateFilterViewModel> _dateFilterViewModelProvider;
        private readonly Func<string, IFontBasedIcon, FreeTextMultiValueFilterViewModel> _freeTextMultiValueFilterViewModelProvider;
        private readonly Func<string, IFontBasedIcon, BarcodeScanningMultiValueFilterViewModel> _barcodeScanningMultiValueFilterViewModelProvider;
        private readonly Func<string, IFontBasedIcon, NFCTagIdentifierScanningMultiValueFilterViewModel> _nfcTagScanningMultiValueFilterViewModelProvider;
        private readonly Func<string, IFontBasedIcon, IntegerMultiValueFilterViewModel> _integerMultiValueFilterViewModelProvider;
        private readonly Func<string, IFontBasedIcon, EnumMultiValueFilterViewModel> _enumMultiValueFilterViewModelProvider;
        private readonly Func<string, IFontBasedIcon, GroupedEnumMultiValueFilterViewModel> _groupedEnumMultiValueFilterViewModelProvider;
        private readonly Func<string, IFontBasedIcon, GroupedEnumSingleValueFilterViewModel> _groupedEnumSingleValueFilterViewModelProvider;
        /// <summary>
        /// Unlike the other providers, this one also takes a field template picker. GetFilters
        /// passes null here and hands _formFieldTemplatePicker to each condition builder instead.
        /// </summary>
        private readonly Func<string, IFontBasedIcon, IFieldTemplatePicker, FieldDataFilterViewModel> _fieldDataFilterViewModelProvider;
        /// <summary>
        /// The observable supplies the fixed text the filter shows. GetFilters passes either a live
        /// user-manager property or a single constant string from Observable.Return.
        /// </summary>
        private readonly Func<string, IFontBasedIcon, IObservable<string>, StaticSingleStringValueFilterViewModel> _staticSingleStringValueFilterViewModelProvider;
        /// <summary>
        /// A single picker instance is shared by every condition builder created for the form field
        /// data filter.
        /// </summary>
        private readonly FormFieldTemplatePicker _formFieldTemplatePicker;
        /// <summary>
        /// Creates one condition builder per form template from the picker and the template's Id,
        /// Title and Code. It serves as the item factory of the form field data filter.
        /// </summary>
        private readonly Func<IFieldTemplatePicker, string, string, string, TemplateFieldDataConditionBuilderViewModel> _templateFieldDataConditionBuilderViewModelFactory;
        /// <summary>
        /// Runs last in the form field data filter. It receives the filter view model and the
        /// builder already narrowed by form template code, and it returns the builder that the
        /// lambda passes on.
        /// </summary>
        private readonly Func<FieldDataFilterViewModel, ISearchWithFieldFilterBuilder<IProcess>, ISearchWithFieldFilterBuilder<IProcess>> _fieldDataFilterBuilderComposer;

        /// <summary>
        /// Only stores its dependencies. No service is called here, so building the provider loads
        /// no data; the loading happens in the delegates that GetFilters hands to SetUp.
        /// </summary>
        public ProcessFinderUnifiedSearchFilterProvider(IUserManager userManager,
            IUserService userService,
            ITeamService teamService,
            IDrawingService drawingService,
            ILocationService locationService,
            IProcessService processService,
            IFormService formService,
            IFormStatusService formStatusService,
            Func<string, IFontBasedIcon, DateFilterViewModel> dateFilterViewModelProvider,
            Func<string, IFontBasedIcon, FreeTextMultiValueFilterViewModel> freeTextMultiValueFilterViewModelProvider,
            Func<string, IFontBasedIcon, BarcodeScanningMultiValueFilterViewModel> barcodeScanningMultiValueFilterViewModelProvider,
            Func<string, IFontBasedIcon, NFCTagIdentifierScanningMultiValueFilterViewModel> nfcTagScanningMultiValueFilterViewModelProvider,
            Func<string, IFontBasedIcon, IntegerMultiValueFilterViewModel> integerMultiValueFilterViewModelProvider,
            Func<string, IFontBasedIcon, EnumMultiValueFilterViewModel> enumMultiValueFilterViewModelProvider,
            Func<string, IFontBasedIcon, GroupedEnumMultiValueFilterViewModel> groupedEnumMultiValueFilterViewModelProvider,
            Func<string, IFontBasedIcon, GroupedEnumSingleValueFilterViewModel> groupedEnumSingleValueFilterViewModelProvider,
            Func<string, IFontBasedIcon, IFieldTemplatePicker, FieldDataFilterViewModel> fieldDataFilterViewModelProvider,
            Func<string, IFontBasedIcon, IObservable<string>, StaticSingleStringValueFilterViewModel> staticSingleStringValueFilterViewModelProvider,
            FormFieldTemplatePicker formFieldTemplatePicker,
            Func<IFieldTemplatePicker, string, string, string, TemplateFieldDataConditionBuilderViewModel> templateFieldDataConditionBuilderViewModelFactory,
            Func<FieldDataFilterViewModel, ISearchWithFieldFilterBuilder<IProcess>, ISearchWithFieldFilterBuilder<IProcess>> fieldDataFilterBuilderComposer)
        {
            _userManager = userManager.AssertNotNull(nameof(userManager));
            _userService = userService.AssertNotNull(nameof(userService));
            _teamService = teamService.AssertNotNull(nameof(teamService));
            _drawingService = drawingService.AssertNotNull(nameof(drawingService));
            _locationService = locationService.AssertNotNull(nameof(locationService));
            _processService = processService.AssertNotNull(nameof(processService));
            _formService = formService;
            _formStatusService = formStatusService.AssertNotNull(nameof(formStatusService));
            _dateFilterViewModelProvider = dateFilterViewModelProvider.AssertNotNull(nameof(dateFilterViewModelProvider));
            _freeTextMultiValueFilterViewModelProvider = freeTextMultiValueFilterViewModelProvider.AssertNotNull(nameof(freeTextMultiValueFilterViewModelProvider));
            _barcodeScanningMultiValueFilterViewModelProvider = barcodeScanningMultiValueFilterViewModelProvider.AssertNotNull(nameof(barcodeScanningMultiValueFilterViewModelProvider));
            _barcodeScanningMultiValueFilterViewModelProvider = barcodeScanningMultiValueFilterViewModelProvider.AssertNotNull(nameof(barcodeScanningMultiValueFilterViewModelProvider));
            _nfcTagScanningMultiValueFilterViewModelProvider = nfcTagScanningMultiValueFilterViewModelProvider;
            _integerMultiValueFilterViewModelProvider = integerMultiValueFilterViewModelProvider.AssertNotNull(nameof(integerMultiValueFilterViewModelProvider));
            _enumMultiValueFilterViewModelProvider = enumMultiValueFilterViewModelProvider.AssertNotNull(nameof(enumMultiValueFilterViewModelProvider));
            _groupedEnumMultiValueFilterViewModelProvider = groupedEnumMultiValueFilterViewModelProvider.AssertNotNull(nameof(groupedEnumMultiValueFilterViewModelProvider));
            _groupedEnumSingleValueFilterViewModelProvider = groupedEnumSingleValueFilterViewModelProvider.AssertNotNull(nameof(groupedEnumSingleValueFilterViewModelProvider));
            _fieldDataFilterViewModelProvider = fieldDataFilterViewModelProvider.AssertNotNull(nameof(fieldDataFilterViewModelProvider));
            _staticSingleStringValueFilterViewModelProvider = staticSingleStringValueFilterViewModelProvider.AssertNotNull(nameof(staticSingleStringValueFilterViewModelProvider));
            _formFieldTemplatePicker = formFieldTemplatePicker.AssertNotNull(nameof(formFieldTemplatePicker));
            _templateFieldDataConditionBuilderViewModelFactory = templateFieldDataConditionBuilderViewModelFactory.AssertNotNull(nameof(templateFieldDataConditionBuilderViewModelFactory));
            _fieldDataFilterBuilderComposer = fieldDataFilterBuilderComposer.AssertNotNull(nameof(fieldDataFilterBuilderComposer));
        }

        /// <summary>
        /// This is an iterator, so nothing runs until the result is enumerated. Each enumeration
        /// builds fresh view models and attaches fresh lambdas, so enumerating twice gives two
        /// independent sets of filters. The yield order is the order in which filters are offered.
        /// subcategory is captured by the process profile, form status and form template loaders
        /// and narrows only those three lists; null means no narrowing.
        /// </summary>
        public IEnumerable<FilterViewModel> GetFilters(ISubcategory subcategory = null)
        {
            //Process Id
            var processIdFilter = _integerMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessProcessIdCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-map-pin"));
            // Every filter gets a fixed string Id, and no two Ids in this method are the same.
            processIdFilter.Id = "processId";
            // The lambda closes over processIdFilter and reads its Values each time it runs. A
            // value added after this attachment is therefore included in the next build.
            processIdFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                // An empty selection leaves the builder untouched. Without this early return, the
                // False seed below would be passed on alone and would match no process at all.
                if (!processIdFilter.Values.Any())
                {
                    return filterBuilder;
                }

                // Seeding with False makes each Or add one alternative. For values 12 and 15 the
                // final predicate is false || Number == 12 || Number == 15, which matches either
                // number and nothing else.
                Expression<Func<IProcess, bool>> processIdFilterExpression = PredicateBuilder.False<IProcess>();
                foreach (var processId in processIdFilter.Values)
                {
                    // A foreach variable is fresh on each iteration, so each Or clause captures
                    // its own processId rather than the last value in the loop.
                    processIdFilterExpression = processIdFilterExpression.Or(process => process.Number == processId);
                }

                // The predicate is on IProcess itself and goes through AddAttributeFilter, unlike
                // the linked-entity filters further down.
                return filterBuilder.AddAttributeFilter(processIdFilterExpression);
            }));
            // yield return hands this filter to the caller before the next one is created, so
            // later view models exist only once the caller asks for them.
            yield return processIdFilter;

            //External Reference
            var externalReferenceFilter = _freeTextMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessExternalReferenceCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-asterisk"));
            externalReferenceFilter.Id = "externalReference";
            externalReferenceFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                // Same empty-selection rule as the process id filter: with no values, the external
                // reference adds nothing.
                if (!externalReferenceFilter.Values.Any())
                {
                    return filterBuilder;
                }

                Expression<Func<IProcess, bool>> externalReferenceFilterExpression = PredicateBuilder.False<IProcess>();
                foreach (var externalReference in externalReferenceFilter.Values)
                {
                    // This is a case-insensitive substring match under the invariant culture. The
                    // value "ab" matches the references "XAB-1" and "cab", and each extra value
                    // widens the match.
                    externalReferenceFilterExpression = externalReferenceFilterExpression.Or(process => process.ExternalReference.Contains(externalReference, StringComparison.InvariantCultureIgnoreCase));
                }

                return filterBuilder.AddAttributeFilter(externalReferenceFilterExpression);
            }));
            // The free-text provider is invoked again below for template code and title, so each
            // text filter gets its own view model and Values list.
            yield return externalReferenceFilter;

            //Process Template - Code
            var processTemplateCodeFilter = _freeTextMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessProcessTemplateCodeCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-file-code"));
            processTemplateCodeFilter.Id = "processTemplateCode";
            processTemplateCodeFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                if (!processTemplateCodeFilter.Values.Any())
                {
                    return filterBuilder;
                }

                Expression<Func<IProcess, bool>> processTemplateCodeFilterExpression = PredicateBuilder.False<IProcess>();
                foreach (var processTemplateCode in processTemplateCodeFilter.Values)
                {
                    // Matches on the Code of the process's template rather than on the process,
                    // using the same substring and case rules as the external reference filter.
                    processTemplateCodeFilterExpression = processTemplateCodeFilterExpression.Or(process => process.ProcessTemplate.Code.Contains(processTemplateCode, StringComparison.InvariantCultureIgnoreCase));
                }

                return filterBuilder.AddAttributeFilter(processTemplateCodeFilterExpression);
            }));
            // Like the code filter, the title filter that follows contributes nothing while its
            // Values list is empty.
            yield return processTemplateCodeFilter;

            //Process Template - Title
            var processTemplateTitleFilter = _freeTextMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessProcessTemplateTitleCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-file-alt"));
            processTemplateTitleFilter.Id = "processTemplateTitle";
            processTemplateTitleFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                if (!processTemplateTitleFilter.Values.Any())
                {
                    return filterBuilder;
                }

                Expression<Func<IProcess, bool>> processTemplateTitleFilterExpression = PredicateBuilder.False<IProcess>();
                foreach (var processTemplateTitle in processTemplateTitleFilter.Values)
                {
                    // Matches on the Title of the process template, using the same
                    // case-insensitive substring rule.
                    processTemplateTitleFilterExpression = processTemplateTitleFilterExpression.Or(process => process.ProcessTemplate.Title.Contains(processTemplateTitle, StringComparison.InvariantCultureIgnoreCase));
                }

                return filterBuilder.AddAttributeFilter(processTemplateTitleFilterExpression);
            }));
            yield return processTemplateTitleFilter;


            //Process Profile
            var processProfileFilter = _groupedEnumMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessProcessProfileCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-edit"));
            processProfileFilter.Id = "processProfile";
            // When a subcategory was passed, the loader calls the subcategory overload; otherwise
            // it calls the unscoped one. It then groups the profiles for display. The second
            // argument turns each profile into an adapter keyed by its Id and labelled by its
            // Title.
            processProfileFilter.SetUp<IProcessProfile>(async () =>
            {
                IEnumerable<IProcessProfileAggregate> processProfileAggregates;
                // subcategory is read here when the loader runs, not when GetFilters starts, but
                // it is a parameter and does not change in between.
                if (subcategory is not null)
                {
                    processProfileAggregates = await _processService.GetCreatableProcessProfilesAggreagteAsync(subcategory);
                }
                else
                {
                    processProfileAggregates = await _processService.GetCreatableProcessProfilesAggreagteAsync();
                }

                // The group key is the ProcessTemplateTitle string. Profiles from different
                // templates that share a title therefore land in the same group.
                return processProfileAggregates.GroupBy(agg => agg.ProcessTemplateTitle).Select(group => new Grouping<string, IProcessProfile>
                {
                    Key = group.Key,
                    Values = group.Select(agg => agg.ProcessProfile).ToList()
                }).ToList();
            }, profile => new EnumItemViewModelAdapter<IProcessProfile>(profile.Id, profile, p => p.Title));
            processProfileFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                // This filter reads SelectedValues (the chosen adapters) rather than Values as the
                // free-text filters do.
                if (!processProfileFilter.SelectedValues.Any())
                {
                    return filterBuilder;
                }

                Expression<Func<IProcess, bool>> processProfileFilterExpression = PredicateBuilder.False<IProcess>();
                foreach (var selectedEnumItemViewModel in processProfileFilter.SelectedValues)
                {
                    // Selected items must be the EnumItemViewModelAdapter<IProcessProfile>
                    // instances made by the SetUp factory. Any other item turns the as-cast into
                    // null, and the Value access then throws, because ! only silences the
                    // compiler.
                    var processProfileId = ((selectedEnumItemViewModel as EnumItemViewModelAdapter<IProcessProfile>)!.Value).Id;
                    // The Id is copied into a local first, so the expression captures a plain
                    // value rather than the adapter.
                    processProfileFilterExpression = processProfileFilterExpression.Or(d => d.ProcessProfile.Id == processProfileId);
                }

                return filterBuilder.AddAttributeFilter(processProfileFilterExpression);
            }));
            yield return processProfileFilter;


            //Drawing Set
            var drawingSetFilter = _enumMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessDrawingSetCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-folder"));
            drawingSetFilter.Id = "drawingSet";
            // Drawing sets are listed flat, with one adapter per set, keyed by Id and labelled by
            // Title.
            drawingSetFilter.SetUp<IDrawingSet>(async () => (await _drawingService.GetAllDrawingSetsAsync()).ToList(), drawingSet => new EnumItemViewModelAdapter<IDrawingSet>(drawingSet.Id, drawingSet, d => d.Title));
            drawingSetFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                if (!drawingSetFilter.SelectedValues.Any())
                {
                    return filterBuilder;
                }

                // The predicate is typed on IDrawing, not IProcess. It selects drawings whose set
                // is one of those chosen and goes to AddLinkedEntityAttributeFilter, which takes
                // predicates on the linked type.
                Expression<Func<IDrawing, bool>> drawingSetFilterExpression = PredicateBuilder.False<IDrawing>();
                foreach (var selectedEnumItemViewModel in drawingSetFilter.SelectedValues)
                {
                    var drawingSetId = ((selectedEnumItemViewModel as EnumItemViewModelAdapter<IDrawingSet>)!.Value).Id;
                    drawingSetFilterExpression = drawingSetFilterExpression.Or(d => d.DrawingSet.Id == drawingSetId);
                }

                return filterBuilder.AddLinkedEntityAttributeFilter(drawingSetFilterExpression);
            }));
            yield return drawingSetFilter;


            //Drawing
            var drawingFilter = _groupedEnumMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessDrawingCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-map"));
            drawingFilter.Id = "drawing";
            // Drawings are grouped by their DrawingSet, and each group is labelled with that set's
            // Title. Each item is an adapter keyed by the drawing's Id and labelled by its Title.
            drawingFilter.SetUp<IDrawing>(async () => (await _drawingService.GetAllDrawingsAsync()).GroupBy(agg => agg.DrawingSet).Select(group => new Grouping<string, IDrawing>
            {
                Key = group.Key.Title,
                Values = group.Select(agg => agg.Drawing).ToList()
            }).ToList(), drawing => new EnumItemViewModelAdapter<IDrawing>(drawing.Id, drawing, d => d.Title));
            drawingFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                if (!drawingFilter.SelectedValues.Any())
                {
                    return filterBuilder;
                }

                Expression<Func<IDrawing, bool>> drawingFilterExpression = PredicateBuilder.False<IDrawing>();
                foreach (var selectedEnumItemViewModel in drawingFilter.SelectedValues)
                {
                    var drawingId = ((selectedEnumItemViewModel as EnumItemViewModelAdapter<IDrawing>)!.Value).Id;
                    // Matches drawings by Id, with one Or clause per selected drawing.
                    drawingFilterExpression = drawingFilterExpression.Or(d => d.Id == drawingId);
                }

                return filterBuilder.AddLinkedEntityAttributeFilter(drawingFilterExpression);
            }));
            yield return drawingFilter;

            //Drawing Tag
            var drawingTagFilter = _enumMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessDrawingTagCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-tag-search"));
            drawingTagFilter.Id = "drawingTag";
            // GetAllDrawingTagsAsync is passed as a method group, so the tag strings it returns
            // are the items. Each tag serves as its own id and its own label.
            drawingTagFilter.SetUp(_drawingService.GetAllDrawingTagsAsync, tag => new EnumItemViewModelAdapter<string>(tag, tag, t => t));
            drawingTagFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                if (!drawingTagFilter.SelectedValues.Any())
                {
                    return filterBuilder;
                }

                // The predicate is on the process's virtual drawing tag records. Tags are compared
                // with ==, so a tag must match exactly, unlike the substring text filters above.
                Expression<Func<IVirtualDrawingTag<IProcess>, bool>> driawingTagFilterExpression = PredicateBuilder.False<IVirtualDrawingTag<IProcess>>();
                foreach (var selectedEnumItemViewModel in drawingTagFilter.SelectedValues)
                {
                    // Here the adapter's Value is the tag string itself, so no further member is
                    // read from it.
                    var tag = ((selectedEnumItemViewModel as EnumItemViewModelAdapter<string>)!).Value;
                    driawingTagFilterExpression = driawingTagFilterExpression.Or(l => l.Tag == tag);
                }

                return filterBuilder.AddLinkedEntityAttributeFilter(driawingTagFilterExpression);
            }));
            yield return drawingTagFilter;


            //Location
            var locationFilter = _groupedEnumMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessLocationCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-map-marker-alt"));
            locationFilter.Id = "location";
            // Locations are grouped under the Title of their drawing, mirroring the way the
            // drawing filter groups by set.
            locationFilter.SetUp<ILocation>(async () => (await _locationService.GetAllLocationsAsync()).GroupBy(agg => agg.Drawing).Select(group => new Grouping<string, ILocation>
            {
                Key = group.Key.Title,
                Values = group.Select(agg => agg.Location).ToList()
            }).ToList(), location => new EnumItemViewModelAdapter<ILocation>(location.Id, location, l => l.Title));
            locationFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                if (!locationFilter.SelectedValues.Any())
                {
                    return filterBuilder;
                }

                Expression<Func<ILocation, bool>> locationFilterExpression = PredicateBuilder.False<ILocation>();
                foreach (var selectedEnumItemViewModel in locationFilter.SelectedValues)
                {
                    var locationId = ((selectedEnumItemViewModel as EnumItemViewModelAdapter<ILocation>)!.Value).Id;
                    // Matches locations by Id, so picking a location under one drawing does not
                    // match another location that has the same title.
                    locationFilterExpression = locationFilterExpression.Or(l => l.Id == locationId);
                }

                return filterBuilder.AddLinkedEntityAttributeFilter(locationFilterExpression);
            }));
            yield return locationFilter;

            //Location Tag
            var locationTagFilter = _enumMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessLocationTagCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-tag-search"));
            locationTagFilter.Id = "locationTag";
            // Location tags are loaded as plain strings, the same way as drawing tags, each acting
            // as its own id and label.
            locationTagFilter.SetUp(_locationService.GetAllLocationTagsAsync, tag => new EnumItemViewModelAdapter<string>(tag, tag, t => t));
            locationTagFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                if (!locationTagFilter.SelectedValues.Any())
                {
                    return filterBuilder;
                }

                // The predicate is on the process's virtual location tag records and uses exact
                // tag equality.
                Expression<Func<IVirtualLocationTag<IProcess>, bool>> locationTagFilterExpression = PredicateBuilder.False<IVirtualLocationTag<IProcess>>();
                foreach (var selectedEnumItemViewModel in locationTagFilter.SelectedValues)
                {
                    var tag = ((selectedEnumItemViewModel as EnumItemViewModelAdapter<string>)!).Value;
                    locationTagFilterExpression = locationTagFilterExpression.Or(l => l.Tag == tag);
                }

                return filterBuilder.AddLinkedEntityAttributeFilter(locationTagFilterExpression);
            }));
            yield return locationTagFilter;


            //Created by User
            var createdByUserFilter = _enumMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessCreatedByUserCriteriaTitle, MaterialIconsHelper.FromCode("person"));
            createdByUserFilter.Id = "createdByUser";
            // Users are labelled by DisplayName but matched by Id. Two users with the same display
            // name therefore stay separate choices.
            createdByUserFilter.SetUp<IUser>(async () => (await _userService.GetAllUsersAsync()).ToList(), user => new EnumItemViewModelAdapter<IUser>(user.Id, user, u => u.DisplayName));
            createdByUserFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                if (!createdByUserFilter.SelectedValues.Any())
                {
                    return filterBuilder;
                }

                Expression<Func<IProcess, bool>> createByUserFilterExpression = PredicateBuilder.False<IProcess>();
                foreach (var selectedEnumItemViewModel in createdByUserFilter.SelectedValues)
                {
                    var userId = ((selectedEnumItemViewModel as EnumItemViewModelAdapter<IUser>)!.Value).Id;
                    // Compares the creating user's Id directly on the process, so this is an
                    // attribute filter rather than a linked one.
                    createByUserFilterExpression = createByUserFilterExpression.Or(process => process.CreatedByUser.Id == userId);
                }

                return filterBuilder.AddAttributeFilter(createByUserFilterExpression);
            }));
            yield return createdByUserFilter;


            //Created by Team
            var createdByTeamFilter = _enumMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessCreatedByTeamCriteriaTitle, MaterialIconsHelper.FromCode("group"));
            createdByTeamFilter.Id = "createdByTeam";
            // Teams are labelled by Name and matched by Id. The same team list is loaded again for
            // each team-based filter below.
            createdByTeamFilter.SetUp<ITeam>(async () => (await _teamService.GetAllTeamsAsync()).ToList(), team => new EnumItemViewModelAdapter<ITeam>(team.Id, team, u => u.Name));
            createdByTeamFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                if (!createdByTeamFilter.SelectedValues.Any())
                {
                    return filterBuilder;
                }

                Expression<Func<IProcess, bool>> createByTeamFilterExpression = PredicateBuilder.False<IProcess>();
                foreach (var selectedEnumItemViewModel in createdByTeamFilter.SelectedValues)
                {
                    var teamId = ((selectedEnumItemViewModel as EnumItemViewModelAdapter<ITeam>)!.Value).Id;
                    // Compares CreatedByTeam.Id on the process itself; there is no null guard,
                    // unlike the assignee and controller filters.
                    createByTeamFilterExpression = createByTeamFilterExpression.Or(process => process.CreatedByTeam.Id == teamId);
                }

                return filterBuilder.AddAttributeFilter(createByTeamFilterExpression);
            }));
            yield return createdByTeamFilter;


            //Date - Created On
            var createdDateFilter = _dateFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessCreatedDateCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-calendar-alt"));
            createdDateFilter.Id = "createdDate";
            createdDateFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                // Only bounds that are set add a predicate. With only FromDate the range is open
                // at the top, and with neither bound the builder is returned unchanged. The
                // pattern also skips the block when PropertyContainer is null.
                if (createdDateFilter.PropertyContainer?.FromDate is { } fromDate)
                {
                    // Date drops the time of day. new DateTimeOffset(DateTime) applies the offset
                    // implied by the value's Kind, which is the local zone for Local or
                    // Unspecified. The bound is therefore midnight at the start of the chosen day.
                    var fromDateTimeOffset = new DateTimeOffset(fromDate.Date);
                    // The value returned by AddAttributeFilter is discarded, and filterBuilder
                    // itself is returned below. The code therefore relies on this call updating
                    // the builder it is called on.
                    filterBuilder.AddAttributeFilter(process => process.CreatedDate >= fromDateTimeOffset);
                }

                if (createdDateFilter.PropertyContainer?.ToDate is { } toDate)
                {
                    // With FromDate on day D and ToDate on day E, the predicates give D 00:00 <=
                    // CreatedDate < E 00:00. Entries on day E itself fall outside unless ToDate is
                    // already set to the day after.
                    var toDateTimeOffset = new DateTimeOffset(toDate.Date);
                    filterBuilder.AddAttributeFilter(process => process.CreatedDate < toDateTimeOffset); // Keep '<' to allow next day midnight
                }

                return filterBuilder;
            }));
            yield return createdDateFilter;


            //Date - Received On
            var receivedDateFilter = _dateFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessReceivedDateCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-calendar-alt"));
            receivedDateFilter.Id = "receivedDate";
            receivedDateFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                // Same bounds and midnight truncation as the created-on filter, applied to
                // ReceivedDate.
                if (receivedDateFilter.PropertyContainer?.FromDate is { } fromDate)
                {
                    var fromDateTimeOffset = new DateTimeOffset(fromDate.Date);
                    filterBuilder.AddAttributeFilter(process => process.ReceivedDate >= fromDateTimeOffset);
                }

                if (receivedDateFilter.PropertyContainer?.ToDate is { } toDate)
                {
                    var toDateTimeOffset = new DateTimeOffset(toDate.Date);
                    filterBuilder.AddAttributeFilter(process => process.ReceivedDate < toDateTimeOffset); // Keep '<' to allow next day midnight
                }

                return filterBuilder;
            }));
            yield return receivedDateFilter;


            //Form Status
            var formStatusFilter = _enumMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchFormStatusCriteriaTitle, MaterialIconsHelper.FromCode("track_changes"));
            formStatusFilter.Id = "formStatus";
            // Statuses come from the subcategory overload when a subcategory was given. Only their
            // titles are kept, so the item type here is string rather than IFormStatus.
            formStatusFilter.SetUp(async () =>
            {
                IEnumerable<IFormStatus> formStatuses;
                if (subcategory is not null)
                {
                    formStatuses = await _formStatusService.GetUsableFormStatusesInProjectAsync(subcategory);
                }
                else
                {
                    formStatuses = await _formStatusService.GetUsableFormStatusesInProjectAsync();
                }


                // Distinct makes each title appear once, even when several statuses in the project
                // share it.
                return formStatuses.Select(s => s.Title).Distinct();
            }, statusTitle => new EnumItemViewModelAdapter<string>(statusTitle, statusTitle, a => a));
            formStatusFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                if (!formStatusFilter.SelectedValues.Any())
                {
                    return filterBuilder;
                }

                Expression<Func<IFormStatus, bool>> formStatusFilterExpression = PredicateBuilder.False<IFormStatus>();
                foreach (var selectedEnumItemViewModel in formStatusFilter.SelectedValues)
                {
                    var statusTitle = ((selectedEnumItemViewModel as EnumItemViewModelAdapter<string>)!).Value;
                    // Matching is by Title, so one choice selects every status with that title. If
                    // two statuses from different templates are both titled the same, a single
                    // selection matches both.
                    formStatusFilterExpression = formStatusFilterExpression.Or(formStatus => formStatus.Title == statusTitle);
                }

                // The predicate is on IFormStatus, which is a linked entity of the process.
                return filterBuilder.AddLinkedEntityAttributeFilter(formStatusFilterExpression);
            }));
            yield return formStatusFilter;


            //Form Status - Updated On
            var formStatusUpdatedOnDateFilter = _dateFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessFormStatusUpdatedOnCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-calendar-alt"));
            formStatusUpdatedOnDateFilter.Id = "formStatusUpdatedOnDate";
            formStatusUpdatedOnDateFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                // Seeded with True and narrowed with And, the reverse of the Or-based filters.
                // Each bound that is set adds one condition on the CreatedDate of the form status
                // history record.
                Expression<Func<IFormStatusHistory, bool>> expression = PredicateBuilder.True<IFormStatusHistory>();
                if (formStatusUpdatedOnDateFilter.PropertyContainer?.FromDate is { } fromDate)
                {
                    var fromDateTimeOffset = new DateTimeOffset(fromDate.Date);
                    expression = expression.And(formStatusHistory => formStatusHistory.CreatedDate >= fromDateTimeOffset);
                }

                if (formStatusUpdatedOnDateFilter.PropertyContainer?.ToDate is { } toDate)
                {
                    // As with the other date filters, the upper bound is midnight at the start of
                    // ToDate's day, under the offset implied by its Kind.
                    var toDateTimeOffset = new DateTimeOffset(toDate.Date);
                    expression = expression.And(formStatusHistory => formStatusHistory.CreatedDate < toDateTimeOffset); // Keep '<' to allow next day midnight
                }

                // This call runs even when neither bound is set. In that case the predicate passed
                // is only the True seed.
                filterBuilder.AddLinkedEntityAttributeFilter(expression);

                return filterBuilder;
            }));
            yield return formStatusUpdatedOnDateFilter;


            //Assigned to Team
            var assignedToTeamFilter = _enumMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchFormAssignedToTeamCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-clipboard-account"));
            assignedToTeamFilter.Id = "assignedToTeam";
            // Teams are loaded the same way as for created-by team, but matching happens on form
            // assignees, not on the process.
            assignedToTeamFilter.SetUp<ITeam>(async () => (await _teamService.GetAllTeamsAsync()).ToList(), team => new EnumItemViewModelAdapter<ITeam>(team.Id, team, t => t.Name));
            assignedToTeamFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                if (!assignedToTeamFilter.SelectedValues.Any())
                {
                    return filterBuilder;
                }

                // The predicate is on IVirtualAssignee<IForm>. The Team null check keeps assignees
                // without a team from matching and guards the Team.Id access.
                Expression<Func<IVirtualAssignee<IForm>, bool>> assigneeTeamFilterExpression = PredicateBuilder.False<IVirtualAssignee<IForm>>();
                foreach (var selectedEnumItemViewModel in assignedToTeamFilter.SelectedValues)
                {
                    var teamId = ((selectedEnumItemViewModel as EnumItemViewModelAdapter<ITeam>)!.Value).Id;
                    assigneeTeamFilterExpression = assigneeTeamFilterExpression.Or(assignee => assignee.Team != null && assignee.Team.Id == teamId);
                }

                return filterBuilder.AddLinkedEntityAttributeFilter(assigneeTeamFilterExpression);
            }));
            yield return assignedToTeamFilter;


            //Assigned-Team - as My
            var assignedToMyTeamFilter = _staticSingleStringValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchFormAssignedToMyTeamCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-clipboard-account"), _userManager.WhenAnyValue(m => m.SelectedTeam.Name));
            // The displayed value follows the selected team's Name through WhenAnyValue. The
            // lambda reads SelectedTeam again when it runs, so it matches the team selected at
            // that moment.
            assignedToMyTeamFilter.Id = "assignedToMyTeam";
            assignedToMyTeamFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                // Unlike the multi-value filters there is no empty check: whenever this lambda
                // runs, it adds the condition.
                Expression<Func<IVirtualAssignee<IForm>, bool>> assigneeTeamFilterExpression = PredicateBuilder.False<IVirtualAssignee<IForm>>();
                // With no selected team, myTeamId is null, so the predicate compares each assignee
                // team's Id against null.
                var myTeamId = _userManager.SelectedTeam?.Id;
                assigneeTeamFilterExpression = assigneeTeamFilterExpression.Or(controller => controller.Team != null && controller.Team.Id == myTeamId);
                return filterBuilder.AddLinkedEntityAttributeFilter(assigneeTeamFilterExpression);
            }));
            yield return assignedToMyTeamFilter;


            //Once Assigned to Team
            var onceAssignedToTeamFilter = _enumMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchFormOnceAssignedToTeamCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-clipboard-account"));
            onceAssignedToTeamFilter.Id = "onceAssignedToTeam";
            // Uses the same team list and predicate as the assigned-to-team filter above.
            onceAssignedToTeamFilter.SetUp<ITeam>(async () => (await _teamService.GetAllTeamsAsync()).ToList(), team => new EnumItemViewModelAdapter<ITeam>(team.Id, team, t => t.Name));
            onceAssignedToTeamFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                if (!onceAssignedToTeamFilter.SelectedValues.Any())
                {
                    return filterBuilder;
                }

                Expression<Func<IVirtualAssignee<IForm>, bool>> assigneeTeamFilterExpression = PredicateBuilder.False<IVirtualAssignee<IForm>>();
                foreach (var selectedEnumItemViewModel in onceAssignedToTeamFilter.SelectedValues)
                {
                    var teamId = ((selectedEnumItemViewModel as EnumItemViewModelAdapter<ITeam>)!.Value).Id;
                    assigneeTeamFilterExpression = assigneeTeamFilterExpression.Or(assignee => assignee.Team != null && assignee.Team.Id == teamId);
                }

                // The only difference from the assigned-to-team filter is that the predicate goes
                // to AddLinkedHistoryEntityAttributeFilter instead of
                // AddLinkedEntityAttributeFilter.
                return filterBuilder.AddLinkedHistoryEntityAttributeFilter(assigneeTeamFilterExpression);
            }));
            yield return onceAssignedToTeamFilter;


            //Assigned to User
            var assignedToUserFilter = _enumMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchFormAssignedToUserCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-clipboard-account-outline"));
            assignedToUserFilter.Id = "assignedToUser";
            // Users are loaded, labelled and keyed exactly as in the created-by user filter.
            assignedToUserFilter.SetUp<IUser>(async () => (await _userService.GetAllUsersAsync()).ToList(), user => new EnumItemViewModelAdapter<IUser>(user.Id, user, t => t.DisplayName));
            assignedToUserFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                if (!assignedToUserFilter.SelectedValues.Any())
                {
                    return filterBuilder;
                }

                Expression<Func<IVirtualAssignee<IForm>, bool>> assigneeUserFilterExpression = PredicateBuilder.False<IVirtualAssignee<IForm>>();
                foreach (var selectedEnumItemViewModel in assignedToUserFilter.SelectedValues)
                {
                    var userId = ((selectedEnumItemViewModel as EnumItemViewModelAdapter<IUser>)!.Value).Id;
                    // An assignee carries a collection of user ids. The null check guards
                    // Contains, and an assignee matches when its UserIds include any selected
                    // user's Id.
                    assigneeUserFilterExpression = assigneeUserFilterExpression.Or(assignee => assignee.UserIds != null && assignee.UserIds.Contains(userId));
                }

                return filterBuilder.AddLinkedEntityAttributeFilter(assigneeUserFilterExpression);
            }));
            yield return assignedToUserFilter;


            //Assigned-User - as Me
            var assignedToMeFilter = _staticSingleStringValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchFormAssignedToMeCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-clipboard-account-outline"), _userManager.WhenAnyValue(m => m.LoggedInUser.DisplayName));
            assignedToMeFilter.Id = "assignedToMe";
            assignedToMeFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                Expression<Func<IVirtualAssignee<IForm>, bool>> assigneeUserFilterExpression = PredicateBuilder.False<IVirtualAssignee<IForm>>();
                // With no logged-in user, myUserId is null, and Contains then looks for null among
                // the assignee's UserIds.
                var myUserId = _userManager.LoggedInUser?.Id;
                assigneeUserFilterExpression = assigneeUserFilterExpression.Or(assignee => assignee.UserIds != null && assignee.UserIds.Contains(myUserId));
                return filterBuilder.AddLinkedEntityAttributeFilter(assigneeUserFilterExpression);
            }));
            yield return assignedToMeFilter;


            //Once Assigned to User
            var onceAssignedToUserFilter = _enumMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchFormOnceAssignedToUserCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-clipboard-account-outline"));
            onceAssignedToUserFilter.Id = "onceAssignedToUser";
            // Uses the same user list and matching as assigned-to-user, for the history variant
            // below.
            onceAssignedToUserFilter.SetUp<IUser>(async () => (await _userService.GetAllUsersAsync()).ToList(), user => new EnumItemViewModelAdapter<IUser>(user.Id, user, t => t.DisplayName));
            onceAssignedToUserFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                if (!onceAssignedToUserFilter.SelectedValues.Any())
                {
                    return filterBuilder;
                }

                Expression<Func<IVirtualAssignee<IForm>, bool>> assigneeUserFilterExpression = PredicateBuilder.False<IVirtualAssignee<IForm>>();
                foreach (var selectedEnumItemViewModel in onceAssignedToUserFilter.SelectedValues)
                {
                    var userId = ((selectedEnumItemViewModel as EnumItemViewModelAdapter<IUser>)!.Value).Id;
                    assigneeUserFilterExpression = assigneeUserFilterExpression.Or(assignee => assignee.UserIds != null && assignee.UserIds.Contains(userId));
                }

                // As with the once-assigned team filter, this predicate goes to the history method
                // instead of the current-entity method.
                return filterBuilder.AddLinkedHistoryEntityAttributeFilter(assigneeUserFilterExpression);
            }));
            yield return onceAssignedToUserFilter;


            //Process Controller Team
            var controlledByTeamFilter = _enumMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessControlledByTeamCriteriaTitle, MaterialIconsHelper.FromCode("vpn_key"));
            controlledByTeamFilter.Id = "controlledByTeam";
            // Teams are loaded again and matched by Id against the process's controller records.
            controlledByTeamFilter.SetUp<ITeam>(async () => (await _teamService.GetAllTeamsAsync()).ToList(), team => new EnumItemViewModelAdapter<ITeam>(team.Id, team, t => t.Name));
            controlledByTeamFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                if (!controlledByTeamFilter.SelectedValues.Any())
                {
                    return filterBuilder;
                }

                // The predicate is on IVirtualController<IProcess> and uses the same Team null
                // guard as the assignee filters.
                Expression<Func<IVirtualController<IProcess>, bool>> controllerTeamFilterExpression = PredicateBuilder.False<IVirtualController<IProcess>>();
                foreach (var selectedEnumItemViewModel in controlledByTeamFilter.SelectedValues)
                {
                    var teamId = ((selectedEnumItemViewModel as EnumItemViewModelAdapter<ITeam>)!.Value).Id;
                    controllerTeamFilterExpression = controllerTeamFilterExpression.Or(controller => controller.Team != null && controller.Team.Id == teamId);
                }

                return filterBuilder.AddLinkedEntityAttributeFilter(controllerTeamFilterExpression);
            }));
            yield return controlledByTeamFilter;


            //Process Controller Team - as my Team
            var controlledByMyTeamFilter = _staticSingleStringValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessControlledByMyTeamCriteriaTitle, MaterialIconsHelper.FromCode("vpn_key"), _userManager.WhenAnyValue(m => m.SelectedTeam.Name));
            controlledByMyTeamFilter.Id = "controlledByMyTeam";
            controlledByMyTeamFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                Expression<Func<IVirtualController<IProcess>, bool>> controllerTeamFilterExpression = PredicateBuilder.False<IVirtualController<IProcess>>();
                // When no team is selected, the captured id is null and the comparison is against
                // null.
                var myTeamId = _userManager.SelectedTeam?.Id;
                controllerTeamFilterExpression = controllerTeamFilterExpression.Or(controller => controller.Team != null && controller.Team.Id == myTeamId);
                return filterBuilder.AddLinkedEntityAttributeFilter(controllerTeamFilterExpression);
            }));
            yield return controlledByMyTeamFilter;


            //Process Controller Team that at once time controlling process.
            var onceControlledByTeamFilter = _enumMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessOnceControlledByTeamCriteriaTitle, MaterialIconsHelper.FromCode("vpn_key"));
            onceControlledByTeamFilter.Id = "onceControlledByTeam";
            // Uses the same team list as controlled-by-team, for the history variant.
            onceControlledByTeamFilter.SetUp<ITeam>(async () => (await _teamService.GetAllTeamsAsync()).ToList(), team => new EnumItemViewModelAdapter<ITeam>(team.Id, team, t => t.Name));
            onceControlledByTeamFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                if (!onceControlledByTeamFilter.SelectedValues.Any())
                {
                    return filterBuilder;
                }

                Expression<Func<IVirtualController<IProcess>, bool>> controllerTeamFilterExpression = PredicateBuilder.False<IVirtualController<IProcess>>();
                foreach (var selectedEnumItemViewModel in onceControlledByTeamFilter.SelectedValues)
                {
                    var teamId = ((selectedEnumItemViewModel as EnumItemViewModelAdapter<ITeam>)!.Value).Id;
                    controllerTeamFilterExpression = controllerTeamFilterExpression.Or(controller => controller.Team != null && controller.Team.Id == teamId);
                }

                // Identical to the controlled-by-team predicate but passed to
                // AddLinkedHistoryEntityAttributeFilter.
                return filterBuilder.AddLinkedHistoryEntityAttributeFilter(controllerTeamFilterExpression);
            }));
            yield return onceControlledByTeamFilter;


            //Barcode Scanning
            var barcodeScanningFilter = _barcodeScanningMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessScannedQRCodeCriteriaTitle, IcoFontHelper.FromCode("icofont-qr-code"));
            barcodeScanningFilter.Id = "barcodeScanning";
            barcodeScanningFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                if (!barcodeScanningFilter.Values.Any())
                {
                    return filterBuilder;
                }

                // Only QRCode-type scan records are considered, and scanned content is compared by
                // its SHA-256 hash. Each entered value must therefore hash to the stored hash
                // exactly; any change in the text, including case or whitespace, gives a different
                // hash.
                Expression<Func<IVirtualFieldHistoryScanningInfo, bool>> scanningInfoFilterExpression = PredicateBuilder.False<IVirtualFieldHistoryScanningInfo>();
                var scanningType = ScanningType.QRCode;
                foreach (var value in barcodeScanningFilter.Values)
                {
                    // Hashing happens once per value while the expression is built, so the
                    // expression captures only the resulting hash string.
                    var hash = StringExtensions.ComputeSha256Hash(value);
                    scanningInfoFilterExpression = scanningInfoFilterExpression.Or(info => info.ScanningType == scanningType && info.ScanningContentHash == hash);
                }

                return filterBuilder.AddLinkedEntityAttributeFilter(scanningInfoFilterExpression);
            }));
            yield return barcodeScanningFilter;

            //NFC Scanning
            var nfcScanningFilter = _nfcTagScanningMultiValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessScannedNFCTagCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-nfc-variant"));
            nfcScanningFilter.Id = "nfcTagScanningTagIdentifier";
            // When NFC is not supported, the filter is still created but is never attached or
            // yielded. The sequence is then one shorter, and the Id "nfcTagScanningTagIdentifier"
            // never appears.
            if (nfcScanningFilter.IsSupported)
            {
                nfcScanningFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
                {
                    // This filter reads TagIdentifiers rather than Values.
                    if (!nfcScanningFilter.TagIdentifiers.Any())
                    {
                        return filterBuilder;
                    }

                    Expression<Func<IVirtualFieldHistoryNFCScanningInfo, bool>> scanningInfoFilterExpression = PredicateBuilder.False<IVirtualFieldHistoryNFCScanningInfo>();
                    foreach (var tagIdentifier in nfcScanningFilter.TagIdentifiers)
                    {
                        // Converts the hex identifier to bytes, reverses the byte order and
                        // encodes it again, so both byte orders are searched. An identifier 04A1B2
                        // is therefore also tried as B2A104.
                        var tagIdentifierReversedByteOrder = tagIdentifier.FromHexStringToByteArray().Reverse().ToArray().ToHexString();
                        // A scan record matches if its stored TagIndentifier equals either the
                        // identifier as entered or its reversed form.
                        scanningInfoFilterExpression = scanningInfoFilterExpression.Or(info => info.TagIndentifier == tagIdentifier || info.TagIndentifier == tagIdentifierReversedByteOrder);
                    }

                    return filterBuilder.AddLinkedEntityAttributeFilter(scanningInfoFilterExpression);
                }));
                yield return nfcScanningFilter;
            }

            // Hide closed item defaultly
            var hideClosedItemFilter = _staticSingleStringValueFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessHideClosedItemCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-clipboard-account-outline"), Observable.Return(Strings.UnifiedSearchProcessHideClosedItemCriteriaValue));
            hideClosedItemFilter.Id = "hideClosedItem";
            // CanBeEnabled is set to false on this filter. Its lambda has no condition of its own:
            // it always adds IsTerminal == false on the process's virtual status.
            hideClosedItemFilter.CanBeEnabled = false;
            hideClosedItemFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder => filterBuilder.AddLinkedEntityAttributeFilter<IProcessVirtualStatus>(s => s.IsTerminal == false)));
            yield return hideClosedItemFilter;

            //Form Date - Specific Field
            var fieldDataConditionFilter = _fieldDataFilterViewModelProvider.Invoke(Strings.UnifiedSearchProcessFormFieldDataCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-database-search"), null);
            fieldDataConditionFilter.Id = "formFieldDataCondition";
            // Loads every form template info record, newest process template first, and groups the
            // records by process template Code. Entries sharing a code merge into one group
            // labelled with the Title of the newest, because GroupBy keeps the first element's
            // key. In each group, entries outside subcategory are dropped, only the latest-created
            // form template per code is kept, and the templates are sorted by title. A group left
            // with no matching entries still appears, with an empty list.
            fieldDataConditionFilter.SetUp<IFormTemplate>(async () =>
                {
                    //Form Form Template Info
                    var allFormTemplateInfoAggregates = (await _formService.GetAllFormTemplateInfoAsync())
                        .OrderByDescending(a => a.ProcessTemplate.CreatedDate)
                        .ToList();

                    //## All Form Template
                    var allProcessTemplates = allFormTemplateInfoAggregates
                        .GroupBy(a => a.ProcessTemplate, LambdaEqualityComparer.Create<IProcessTemplate, string>(a => a.Code)) // Sorted by Project Template Created DateTime desc
                        .Select(g => new Grouping<string, IFormTemplate>
                        {
                            Key = g.Key.Title,
                            Values = g.Where(agg => subcategory == null || agg.ProcessTemplate.Subcategory.Id == subcategory.Id)
                                .Select(a => a.FormTemplate)
                                .GroupBy(a => a.Code)
                                .Select(x => x.OrderByDescending(t => t.CreatedDate).First()) // pick the latest regardless of the version
                                .OrderBy(formTemplate => formTemplate.Title)
                                .ToList()
                        })
                        .OrderBy(g => g.Key)
                        .ToList();

                    // Two form templates with code F created at different times under process
                    // templates sharing code P yield one entry, the later-created F. It sits in a
                    // single group labelled with the newer P's title, and the groups are ordered
                    // by that label.
                    return allProcessTemplates;
                },
                formTemplate =>
                {
                    // Each form template becomes a condition builder that carries its Id, Title
                    // and Code. The Code is what the attached lambda later reads back as
                    // TemplateCode.
                    return _templateFieldDataConditionBuilderViewModelFactory.Invoke(_formFieldTemplatePicker, formTemplate.Id, formTemplate.Title, formTemplate.Code);
                });
            fieldDataConditionFilter.AttachFilterComponent<IProcess>(new LambdaFilterComponent<IProcess>(filterBuilder =>
            {
                // With no condition selected, the composer is not called and the builder passes
                // through untouched.
                if (!fieldDataConditionFilter.SelectedValues.Any())
                {
                    return filterBuilder;
                }

                // For each selected condition, a linked IForm predicate is added that restricts
                // the form template Code to that condition's TemplateCode. The value returned by
                // AddLinkedEntityAttributeFilter is discarded, as in the date filters.
                foreach (var formDateCondition in fieldDataConditionFilter.SelectedValues)
                {
                    var templateCode = formDateCondition.TemplateCode;
                    filterBuilder.AddLinkedEntityAttributeFilter<IForm>(f => f.FormTemplate.Code == templateCode);
                }

                // The composer adds the field-level conditions to the already narrowed builder.
                // Its result, not filterBuilder, is what this lambda returns.
                return _fieldDataFilterBuilderComposer.Invoke(fieldDataConditionFilter, filterBuilder);
            }));
            yield return fieldDataConditionFilter;
        }
    }
}
