/*
 * Builds the issue finder's search criteria as a lazily produced sequence of filter view models,
 * one per criterion. Each criterion is made by an injected factory, given an Id, given a loader
 * for its selectable items where it has a list, and given a component whose lambda reads the view
 * model's input when a search is built and adds predicates to an
 * ISearchWithFieldFilterBuilder<IIssue>. Conditions on the issue itself go through
 * AddAttributeFilter. Conditions on linked drawings, tags, locations, statuses, assignees,
 * controllers and scan records go through AddLinkedEntityAttributeFilter, and the "once" criteria
 * use the history variant. The "my team" and "me" criteria read the user manager at query time.
 * The field-data criterion hands its builder to an injected composer as its final step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using Business.Contract.Model.Category;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Location;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Drawing;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Location;
using Business.Contract.Service.Search;
using Business.Contract.Service.Team;
using Business.Contract.Service.User;
using Common.Collection;
using Common.Extension;
using Common.Query;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Icon;
using Presentation.Contract.Manager;
using Presentation.Extension;
using Presentation.Icon;
using Presentation.Resources.i18n;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.UnifiedSearch.Filter;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch
{
  /// <summary>
  /// Provides the issue search criteria. Each one is a filter view model with a component that adds
  /// its conditions to an issue search builder only when the criterion has input.
  /// </summary>
  public class
    IssueFinderUnifiedSearchFilterProvider : IUnifiedSearchFilterProvider
  {
    /// <summary>
    /// The user manager supplies the selected team and the logged-in user. Their names feed the
    /// live labels of the "my team" and "me" criteria, and their ids are read each time those
    /// criteria's components run.
    /// </summary>
    private readonly IUserManager _userManager;
    /// <summary>
    /// These services load the selectable items. Their calls sit only inside the loader delegates
    /// passed to SetUp, so neither the constructor nor GetFilters starts a service call itself.
    /// </summary>
    private readonly IUserService _userService;
    private readonly ITeamService _teamService;
    private readonly IDrawingService _drawingService;
    private readonly ILocationService _locationService;
    private readonly IIssueService _issueService;
    private readonly IIssueStatusService _issueStatusService;
    /// <summary>
    /// Each provider takes a localized title and an icon and returns a view model. Many criteria
    /// share one provider, such as the enum provider, and each sets its own Id and component on
    /// what it gets back. The providers must therefore return a new instance per call, or a later
    /// criterion would overwrite an earlier one.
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
    /// The field-data provider also takes a template picker, but GetFilters passes null for it.
    /// </summary>
    private readonly Func<string, IFontBasedIcon, IFieldTemplatePicker, FieldDataFilterViewModel> _fieldDataFilterViewModelProvider;
    /// <summary>
    /// The static single-value provider takes an observable for the value it displays. Here that is
    /// the selected team's name, the logged-in user's display name or a fixed localized string.
    /// </summary>
    private readonly Func<string, IFontBasedIcon, IObservable<string>, StaticSingleStringValueFilterViewModel> _staticSingleStringValueFilterViewModelProvider;
    /// <summary>
    /// No view model receives this picker directly. It is passed to each template condition builder
    /// that the field-data factory creates in SetUp.
    /// </summary>
    private readonly IssueFieldTemplatePicker _issueFieldTemplatePicker;
    /// <summary>
    /// The arguments are, in order, the picker, the template id, the template title and the
    /// template code, matching the call in the field-data SetUp.
    /// </summary>
    private readonly Func<IFieldTemplatePicker, string, string, string, TemplateFieldDataConditionBuilderViewModel> _templateFieldDataConditionBuilderViewModelFactory;
    /// <summary>
    /// The composer receives the field-data view model and the builder that already holds the
    /// template-code clause. Its result is what the field-data component returns.
    /// </summary>
    private readonly Func<FieldDataFilterViewModel, ISearchWithFieldFilterBuilder<IIssue>, ISearchWithFieldFilterBuilder<IIssue>> _fieldDataFilterBuilderComposer;

    /// <summary>
    /// The constructor only validates and stores its arguments. It calls no service and creates no
    /// view model.
    /// </summary>
    public IssueFinderUnifiedSearchFilterProvider(
      IUserManager userManager,
      IUserService userService,
      ITeamService teamService,
      IDrawingService drawingService,
      ILocationService locationService,
      IIssueService issueService,
      IIssueStatusService issueStatusService,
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
      IssueFieldTemplatePicker issueFieldTemplatePicker,
      Func<IFieldTemplatePicker, string, string, string, TemplateFieldDataConditionBuilderViewModel> templateFieldDataConditionBuilderViewModelFactory,
      Func<FieldDataFilterViewModel, ISearchWithFieldFilterBuilder<IIssue>, ISearchWithFieldFilterBuilder<IIssue>> fieldDataFilterBuilderComposer)
    {
      // Every dependency is checked up front, so a missing registration fails at construction
      // rather than when a filter first runs.
      userManager.AssertNotNull(nameof(userManager));
      userService.AssertNotNull(nameof(userService));
      teamService.AssertNotNull(nameof(teamService));
      drawingService.AssertNotNull(nameof(drawingService));
      locationService.AssertNotNull(nameof(locationService));
      issueService.AssertNotNull(nameof(issueService));
      issueStatusService.AssertNotNull(nameof(issueStatusService));
      dateFilterViewModelProvider.AssertNotNull(nameof(dateFilterViewModelProvider));
      freeTextMultiValueFilterViewModelProvider.AssertNotNull(nameof(freeTextMultiValueFilterViewModelProvider));
      barcodeScanningMultiValueFilterViewModelProvider.AssertNotNull(nameof(barcodeScanningMultiValueFilterViewModelProvider));
      nfcTagScanningMultiValueFilterViewModelProvider.AssertNotNull(nameof(nfcTagScanningMultiValueFilterViewModelProvider));
      integerMultiValueFilterViewModelProvider.AssertNotNull(nameof(integerMultiValueFilterViewModelProvider));
      enumMultiValueFilterViewModelProvider.AssertNotNull(nameof(enumMultiValueFilterViewModelProvider));
      groupedEnumMultiValueFilterViewModelProvider.AssertNotNull(nameof(groupedEnumMultiValueFilterViewModelProvider));
      groupedEnumSingleValueFilterViewModelProvider.AssertNotNull(nameof(groupedEnumSingleValueFilterViewModelProvider));
      fieldDataFilterViewModelProvider.AssertNotNull(nameof(fieldDataFilterViewModelProvider));
      staticSingleStringValueFilterViewModelProvider.AssertNotNull(nameof(staticSingleStringValueFilterViewModelProvider));
      issueFieldTemplatePicker.AssertNotNull(nameof(issueFieldTemplatePicker));
      templateFieldDataConditionBuilderViewModelFactory.AssertNotNull(nameof(templateFieldDataConditionBuilderViewModelFactory));
      fieldDataFilterBuilderComposer.AssertNotNull(nameof(fieldDataFilterBuilderComposer));

      // These readonly references are shared by every sequence that GetFilters returns and by
      // every component lambda those sequences create.
      _userManager = userManager;
      _userService = userService;
      _teamService = teamService;
      _drawingService = drawingService;
      _locationService = locationService;
      _issueService = issueService;
      _issueStatusService = issueStatusService;
      _dateFilterViewModelProvider = dateFilterViewModelProvider;
      _freeTextMultiValueFilterViewModelProvider = freeTextMultiValueFilterViewModelProvider;
      _barcodeScanningMultiValueFilterViewModelProvider = barcodeScanningMultiValueFilterViewModelProvider;
      _nfcTagScanningMultiValueFilterViewModelProvider = nfcTagScanningMultiValueFilterViewModelProvider;
      _integerMultiValueFilterViewModelProvider = integerMultiValueFilterViewModelProvider;
      _enumMultiValueFilterViewModelProvider = enumMultiValueFilterViewModelProvider;
      _groupedEnumMultiValueFilterViewModelProvider = groupedEnumMultiValueFilterViewModelProvider;
      _groupedEnumSingleValueFilterViewModelProvider = groupedEnumSingleValueFilterViewModelProvider;
      _staticSingleStringValueFilterViewModelProvider = staticSingleStringValueFilterViewModelProvider;
      _fieldDataFilterViewModelProvider = fieldDataFilterViewModelProvider;
      _issueFieldTemplatePicker = issueFieldTemplatePicker;
      _templateFieldDataConditionBuilderViewModelFactory = templateFieldDataConditionBuilderViewModelFactory;
      _fieldDataFilterBuilderComposer = fieldDataFilterBuilderComposer;
    }


    /// <summary>
    /// Filters are created lazily as the sequence is enumerated, so every enumeration builds fresh
    /// view models with their own selections. A null subcategory means project-wide lists; a given
    /// one narrows profiles, statuses and field-data templates to it.
    /// </summary>
    public IEnumerable<FilterViewModel> GetFilters(ISubcategory subcategory = null)
    {
      // Every criterion goes through the same steps: create it from a provider with a title and an
      // icon, set its Id, call SetUp if it has a list, attach a component, then yield it. Each
      // component lambda captures its own view model variable, so it reads the selections made
      // after the yield, at the moment the search is built.
      var issueIdFilter = _integerMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueIssueIdCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-map-pin"));
      // The Id gives each criterion its identity for consumers of these view models, so changing
      // an Id changes which criterion it refers to.
      issueIdFilter.Id = "issueId";
      // The type argument ties the component to issue searches. The lambda receives the current
      // builder and must return the builder that the search continues with.
      issueIdFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          // With no values, the builder is returned untouched rather than adding an always-false
          // predicate that would hide every issue.
          if (issueIdFilter.Values.Any() == false) return filterBuilder;

          // Any matching number qualifies; the values are combined with Or. Each loop variable is
          // captured fresh per iteration, so every clause keeps its own value.
          var aFilter = PredicateBuilder.False<IIssue>();
          // For example, the values 7 and 12 produce False Or (Number == 7) Or (Number == 12),
          // which keeps issues numbered 7 or 12.
          foreach (var issueId in issueIdFilter.Values)
          {
            // Number is cast to int before the comparison, so the clause compares the issue's
            // number with the entered integer as int values.
            aFilter = aFilter.Or(issue => (int) issue.Number == issueId);
          }

          // AddAttributeFilter applies the predicate to the issue itself, and the builder it
          // returns is what this component hands back.
          return filterBuilder.AddAttributeFilter(aFilter);
        }));
      // The iterator pauses here. The next criterion is created only when the caller moves to the
      // next element.
      yield return issueIdFilter;

      // Free-text criteria hold typed strings in Values and have no list to load, so they get no
      // SetUp call.
      var issueTemplateCodeFilter = _freeTextMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueIssueTemplateCodeCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-file-code"));
      issueTemplateCodeFilter.Id = "issueTemplateCode";
      issueTemplateCodeFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          if (issueTemplateCodeFilter.Values.Any() == false) return filterBuilder;

          // False is the identity for Or, so the finished chain is exactly the Or of the clauses
          // added in the loop.
          var aFilter = PredicateBuilder.False<IIssue>();
          // Because the loop variable is declared as string, foreach casts each value to string as
          // it reads it.
          foreach (string issueTemplateCode in issueTemplateCodeFilter.Values)
          {
            // Matching is a case-insensitive substring test, so "AB" matches the codes "ab-1" and
            // "XAB".
            aFilter = aFilter.Or(issue => issue.IssueTemplate.Code.Contains(issueTemplateCode, StringComparison.InvariantCultureIgnoreCase));
          }

          return filterBuilder.AddAttributeFilter(aFilter);
        }));
      yield return issueTemplateCodeFilter;

      // This criterion works like the template code criterion but tests the template title.
      var issueTemplateTitleFilter = _freeTextMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueIssueTemplateTitleCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-file-alt"));
      issueTemplateTitleFilter.Id = "issueTemplateTitle";
      issueTemplateTitleFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          if (issueTemplateTitleFilter.Values.Any() == false) return filterBuilder;

          var aFilter = PredicateBuilder.False<IIssue>();
          foreach (string issueTemplateTitle in issueTemplateTitleFilter.Values)
          {
            // For example, entering "fire" matches the titles "Fire door" and "Campfire", because
            // the test ignores case and looks for a substring.
            aFilter = aFilter.Or(issue => issue.IssueTemplate.Title.Contains(issueTemplateTitle, StringComparison.InvariantCultureIgnoreCase));
          }

          return filterBuilder.AddAttributeFilter(aFilter);
        }));
      yield return issueTemplateTitleFilter;

      // In a grouped criterion the selectable items appear under headings, and the user can pick
      // several of them.
      var issueProfileFilter = _groupedEnumMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueIssueProfileCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-edit"));
      issueProfileFilter.Id = "issueProfile";
      // SetUp's first argument loads the items, and the second wraps each item in an adapter that
      // carries an id, the item and its display text. Profiles come from the subcategory overload
      // when a subcategory is given and are grouped by template title. For example, three profiles
      // from two templates produce two headings.
      issueProfileFilter.SetUp<IIssueProfile>(
        async () => (await (subcategory == null ? _issueService.GetCreatableIssueProfilesAggregateAsync() : _issueService.GetCreatableIssueProfilesAggregateAsync(subcategory)))
          .GroupBy(agg => agg.IssueTemplateTitle)
          .Select(group => new Grouping<string, IIssueProfile>()
          {
            Key = group.Key, Values = group.Select(agg => agg.IssueProfile).ToList()
          }).ToList(),
        profile => new EnumItemViewModelAdapter<IIssueProfile>(profile.Id, profile, p => p.Title));
      issueProfileFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          // List-based criteria read SelectedValues, the adapters the user checked, rather than
          // Values.
          if (issueProfileFilter.SelectedValues.Any() == false) return filterBuilder;

          var aFilter = PredicateBuilder.False<IIssue>();
          foreach (var vm in issueProfileFilter.SelectedValues)
          {
            // The item is expected to be the adapter built in SetUp; its Value carries the profile
            // whose id is matched.
            var issueProfileId = (vm as EnumItemViewModelAdapter<IIssueProfile>).Value.Id;
            // Only the profile id is compared, so the displayed title plays no part in matching.
            aFilter = aFilter.Or(issue => issue.IssueProfile.Id == issueProfileId);
          }

          return filterBuilder.AddAttributeFilter(aFilter);
        }));
      yield return issueProfileFilter;

      // Drawing sets are loaded without the subcategory, so this list is the same whichever
      // subcategory is passed.
      var drawingSetFilter = _enumMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueDrawingSetCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-folder"));
      drawingSetFilter.Id = "drawingSet";
      drawingSetFilter.SetUp<IDrawingSet>(
        async () => (await _drawingService.GetAllDrawingSetsAsync()).ToList(),
        drawingSet => new EnumItemViewModelAdapter<IDrawingSet>(drawingSet.Id, drawingSet, d => d.Title));
      drawingSetFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          if (drawingSetFilter.SelectedValues.Any() == false) return filterBuilder;

          // This predicate targets the linked drawing, not the issue, so it goes through the
          // linked-entity method.
          var aFilter = PredicateBuilder.False<IDrawing>();
          foreach (var vm in drawingSetFilter.SelectedValues)
          {
            // This cast needs the selected item to be the IDrawingSet adapter made in SetUp. Its
            // Value then carries the set whose id is matched.
            var drawingSetId = (vm as EnumItemViewModelAdapter<IDrawingSet>).Value.Id;
            // Each clause tests the drawing's set id. Through the linked-entity filter, this keeps
            // issues whose linked drawing belongs to one of the selected sets.
            aFilter = aFilter.Or(d => d.DrawingSet.Id == drawingSetId);
          }

          // The linked entity type is inferred from the predicate's type, which is IDrawing here.
          return filterBuilder.AddLinkedEntityAttributeFilter(aFilter);
        }));
      yield return drawingSetFilter;

      // The user picks single drawings here, while the previous criterion picks whole sets.
      var drawingFilter = _groupedEnumMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueDrawingCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-map"));
      drawingFilter.Id = "drawing";
      // Drawings are grouped under their drawing set's title. Two sets with the same title
      // therefore show as separate groups with the same heading.
      drawingFilter.SetUp<IDrawing>(
        async () => (await _drawingService.GetAllDrawingsAsync())
          .GroupBy(agg => agg.DrawingSet)
          .Select(group => new Grouping<string, IDrawing>()
          {
            Key = group.Key.Title, Values = group.Select(agg => agg.Drawing).ToList()
          }).ToList(),
        drawing => new EnumItemViewModelAdapter<IDrawing>(drawing.Id, drawing, d => d.Title));
      drawingFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          if (drawingFilter.SelectedValues.Any() == false) return filterBuilder;

          // Drawings are matched by their own id, whereas the set criterion matches the drawing's
          // set id.
          var aFilter = PredicateBuilder.False<IDrawing>();
          foreach (var vm in drawingFilter.SelectedValues)
          {
            var drawingId = (vm as EnumItemViewModelAdapter<IDrawing>).Value.Id;
            aFilter = aFilter.Or(d => d.Id == drawingId);
          }

          return filterBuilder.AddLinkedEntityAttributeFilter(aFilter);
        }));
      yield return drawingFilter;

      var drawingTagFilter = _enumMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueDrawingTagCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-tag-search"));
      drawingTagFilter.Id = "drawingTag";
      // SetUp's type argument is inferred as string here. The tag text serves as the adapter's id,
      // its value and its display text.
      drawingTagFilter.SetUp(
        async () => await _drawingService.GetAllDrawingTagsAsync(),
        tag => new EnumItemViewModelAdapter<string>(tag, tag, t => t));
      drawingTagFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          if (drawingTagFilter.SelectedValues.Any() == false) return filterBuilder;

          // The predicate targets IVirtualDrawingTag<IIssue> and compares the tag with ==. That is
          // an exact match, unlike the case-insensitive Contains of the template criteria.
          var aFilter = PredicateBuilder.False<IVirtualDrawingTag<IIssue>>();
          foreach (var vm in drawingTagFilter.SelectedValues)
          {
            var tag = (vm as EnumItemViewModelAdapter<string>).Value;
            aFilter = aFilter.Or(l => l.Tag == tag);
          }

          return filterBuilder.AddLinkedEntityAttributeFilter(aFilter);
        }));
      yield return drawingTagFilter;

      // Locations are picked singly from a grouped list, and issues are matched through their
      // linked location.
      var locationFilter = _groupedEnumMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueLocationCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-map-marker-alt"));
      locationFilter.Id = "location";
      // Locations are grouped under the title of the drawing they belong to.
      locationFilter.SetUp<ILocation>(
        async () => (await _locationService.GetAllLocationsAsync())
          .GroupBy(agg => agg.Drawing)
          .Select(group => new Grouping<string, ILocation>()
          {
            Key = group.Key.Title, Values = group.Select(agg => agg.Location).ToList()
          }).ToList(),
        location => new EnumItemViewModelAdapter<ILocation>(location.Id, location, l => l.Title));
      locationFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          if (locationFilter.SelectedValues.Any() == false) return filterBuilder;

          // The predicate targets ILocation and compares the location id with each selected id.
          var aFilter = PredicateBuilder.False<ILocation>();
          foreach (var vm in locationFilter.SelectedValues)
          {
            var locationId = (vm as EnumItemViewModelAdapter<ILocation>).Value.Id;
            aFilter = aFilter.Or(l => l.Id == locationId);
          }

          return filterBuilder.AddLinkedEntityAttributeFilter(aFilter);
        }));
      yield return locationFilter;

      var locationTagFilter = _enumMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueLocationTagCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-tag-search"));
      // Location tags come from the location service and are matched against
      // IVirtualLocationTag<IIssue>, so this list is separate from the drawing tags.
      locationTagFilter.Id = "locationTag";
      locationTagFilter.SetUp(
        async () => await _locationService.GetAllLocationTagsAsync(),
        tag => new EnumItemViewModelAdapter<string>(tag, tag, t => t));
      locationTagFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          if (locationTagFilter.SelectedValues.Any() == false) return filterBuilder;

          var aFilter = PredicateBuilder.False<IVirtualLocationTag<IIssue>>();
          foreach (var vm in locationTagFilter.SelectedValues)
          {
            var tag = (vm as EnumItemViewModelAdapter<string>).Value;
            aFilter = aFilter.Or(l => l.Tag == tag);
          }

          return filterBuilder.AddLinkedEntityAttributeFilter(aFilter);
        }));
      yield return locationTagFilter;

      // Users are listed by DisplayName but matched by Id, so two users with the same display name
      // stay distinct.
      var createdByUserFilter = _enumMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueCreatedByUserCriteriaTitle, MaterialIconsHelper.FromCode("person"));
      createdByUserFilter.Id = "createdByUser";
      createdByUserFilter.SetUp<IUser>(
        async () => (await _userService.GetAllUsersAsync()).ToList(),
        user => new EnumItemViewModelAdapter<IUser>(user.Id, user, t => t.DisplayName));
      createdByUserFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          if (createdByUserFilter.SelectedValues.Any() == false) return filterBuilder;

          var aFilter = PredicateBuilder.False<IIssue>();
          foreach (var vm in createdByUserFilter.SelectedValues)
          {
            var userId = (vm as EnumItemViewModelAdapter<IUser>).Value.Id;
            // For example, selecting two users adds two clauses, and an issue created by either of
            // them qualifies.
            aFilter = aFilter.Or(issue => issue.CreatedByUser.Id == userId);
          }

          return filterBuilder.AddAttributeFilter(aFilter);
        }));
      yield return createdByUserFilter;

      // Teams are listed by Name and matched by Id against the issue's CreatedByTeam.
      var createdByTeamFilter = _enumMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueCreatedByTeamCriteriaTitle, MaterialIconsHelper.FromCode("group"));
      createdByTeamFilter.Id = "createdByTeam";
      createdByTeamFilter.SetUp<ITeam>(
        async () => (await _teamService.GetAllTeamsAsync()).ToList(),
        team => new EnumItemViewModelAdapter<ITeam>(team.Id, team, t => t.Name));
      createdByTeamFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          if (createdByTeamFilter.SelectedValues.Any() == false) return filterBuilder;

          var aFilter = PredicateBuilder.False<IIssue>();
          foreach (var vm in createdByTeamFilter.SelectedValues)
          {
            var teamId = (vm as EnumItemViewModelAdapter<ITeam>).Value.Id;
            aFilter = aFilter.Or(issue => issue.CreatedByTeam.Id == teamId);
          }

          return filterBuilder.AddAttributeFilter(aFilter);
        }));
      yield return createdByTeamFilter;

      // Date criteria have no list, so no SetUp is called. Their bounds come from the view model's
      // PropertyContainer when the component runs.
      var createdDateFilter = _dateFilterViewModelProvider(Strings.UnifiedSearchIssueCreatedDateCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-calendar-alt"));
      createdDateFilter.Id = "createdDate";
      createdDateFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          // The property container may be null; the null-conditional reads then leave both bounds
          // unset, and the builder is returned without date conditions.
          var property = createdDateFilter.PropertyContainer;

          var fromDate = property?.FromDate;
          if (fromDate.HasValue)
          {
            // Date drops the time of day, and the DateTimeOffset constructor then takes its offset
            // from the DateTime's Kind: the local offset for local or unspecified values, zero for
            // UTC. For example, a FromDate of 5 March at 14:30 becomes 5 March at 00:00, so issues
            // created at any time on 5 March qualify.
            var fromDateTimeOffset = new DateTimeOffset(fromDate.Value.Date);
            // The returned builder is not kept. The condition takes effect only if
            // AddAttributeFilter adds it to filterBuilder itself, because filterBuilder is what
            // the lambda returns.
            filterBuilder.AddAttributeFilter(issue => (issue.CreatedDate >= fromDateTimeOffset));
          }

          var toDate = property?.ToDate;
          if (toDate.HasValue)
          {
            // The upper bound is exclusive. A ToDate of 10 March gives CreatedDate < 10 March
            // 00:00, so issues created on 10 March itself are left out, and the two bounds form
            // the half-open range [from, to).
            var toDateTimeOffset = new DateTimeOffset(toDate.Value.Date);
            filterBuilder.AddAttributeFilter(issue => (issue.CreatedDate < toDateTimeOffset));
          }

          return filterBuilder;
        }));
      yield return createdDateFilter;

      // This criterion works like the created-date criterion but tests ReceivedDate.
      var receivedDateFilter = _dateFilterViewModelProvider(Strings.UnifiedSearchIssueReceviedCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-calendar-alt"));
      receivedDateFilter.Id = "receivedDate";
      receivedDateFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          var property = receivedDateFilter.PropertyContainer;

          var fromDate = property?.FromDate;
          if (fromDate.HasValue)
          {
            // Casting to DateTimeOffset? makes the comparison use the lifted nullable operators.
            // Under those operators a null operand never satisfies >= or <.
            var fromDateTimeOffset = (DateTimeOffset?) new DateTimeOffset(fromDate.Value.Date);
            filterBuilder.AddAttributeFilter(issue => (issue.ReceivedDate >= fromDateTimeOffset));
          }

          var toDate = property?.ToDate;
          if (toDate.HasValue)
          {
            var toDateTimeOffset = (DateTimeOffset?) new DateTimeOffset(toDate.Value.Date);
            filterBuilder.AddAttributeFilter(issue => (issue.ReceivedDate < toDateTimeOffset));
          }

          return filterBuilder;
        }));
      yield return receivedDateFilter;

      // This criterion tests the issue's status history rather than a date on the issue itself.
      var closedDateFilter = _dateFilterViewModelProvider(Strings.UnifiedSearchIssueClosedAtCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-calendar-alt"));
      closedDateFilter.Id = "closedDate";
      closedDateFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          // This status-history predicate is applied even when no dates are set, so enabling the
          // filter alone limits results to issues that have a history entry with a terminal
          // status.
          var isTerminalFilter = PredicateBuilder.True<IIssueStatusHistory>()
            .And(issueStatusHistory => issueStatusHistory.IssueStatus.IsTerminal == true);

          var property = closedDateFilter.PropertyContainer;

          var fromDate = property?.FromDate;
          if (fromDate.HasValue)
          {
            var fromDateTimeOffset = new DateTimeOffset(fromDate.Value.Date);
            // Each And extends the same history predicate, so one history entry must be terminal
            // and inside both bounds at once. For example, with bounds of 1 and 10 March, a
            // terminal entry created on 4 March matches. A terminal entry from 12 March does not,
            // even if a non-terminal entry falls inside the range.
            isTerminalFilter = isTerminalFilter.And(issueStatusHistory => (issueStatusHistory.CreatedDate >= fromDateTimeOffset));
          }

          var toDate = property?.ToDate;
          if (toDate.HasValue)
          {
            var toDateTimeOffset = new DateTimeOffset(toDate.Value.Date);
            isTerminalFilter = isTerminalFilter.And(issueStatusHistory => (issueStatusHistory.CreatedDate < toDateTimeOffset));
          }

          // As in the other date criteria, the returned builder is not kept, and the incoming
          // builder is returned.
          filterBuilder.AddLinkedEntityAttributeFilter(isTerminalFilter);

          return filterBuilder;
        }));
      yield return closedDateFilter;

      // Statuses are loaded with the subcategory overload when a subcategory is given, and with
      // the project-wide overload otherwise.
      var issueStatusFilter = _enumMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueStatusCriteriaTitle, MaterialIconsHelper.FromCode("track_changes"));
      issueStatusFilter.Id = "issueStatus";
      // Statuses are offered and matched by title, not id. Distinct folds repeated titles into one
      // entry, and selecting it matches every status that carries that title.
      issueStatusFilter.SetUp(
        async () => (subcategory == null ? await _issueStatusService.GetUsableIssueStatusesInProjectAsync() : await _issueStatusService.GetUsableIssueStatusesInProjectAsync(subcategory)).Select(s => s.Title).Distinct(),
        statusTitle => new EnumItemViewModelAdapter<string>(statusTitle, statusTitle, a => a));
      issueStatusFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          if (issueStatusFilter.SelectedValues.Any() == false) return filterBuilder;

          // Or chains start from False, so one selected value yields exactly its own condition. An
          // empty chain would match nothing, which is why the Any check above returns the builder
          // unchanged.
          var statusFilter = PredicateBuilder.False<IIssueStatus>();
          foreach (var vm in issueStatusFilter.SelectedValues)
          {
            var statusTitle = (vm as EnumItemViewModelAdapter<string>).Value;
            // For example, selecting "Open" adds Title == "Open", which matches every IIssueStatus
            // with exactly that title, whatever its id.
            statusFilter = statusFilter.Or(issueStatus => issueStatus.Title == statusTitle);
          }

          // The returned builder is assigned back, so any builder the method hands back is the one
          // returned.
          filterBuilder = filterBuilder.AddLinkedEntityAttributeFilter(statusFilter);

          return filterBuilder;
        }));
      yield return issueStatusFilter;

      // This criterion works like the closed-date criterion but without the terminal-status
      // condition, so it bounds when any status history entry was created.
      var statusUpdatedOnDateFilter = _dateFilterViewModelProvider(Strings.UnifiedSearchIssueStatusUpdatedOnCriteriaTitle, FontAwesomeHelper.FromCode("fas fa-calendar-alt"));
      statusUpdatedOnDateFilter.Id = "statusUpdatedOnDate";
      statusUpdatedOnDateFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          // Starting from True means no dates adds a constant-true history predicate. Each set
          // date then narrows it with And.
          var filter = PredicateBuilder.True<IIssueStatusHistory>();

          var property = statusUpdatedOnDateFilter.PropertyContainer;

          var fromDate = property?.FromDate;
          if (fromDate.HasValue)
          {
            var fromDateTimeOffset = new DateTimeOffset(fromDate.Value.Date);
            // For example, a FromDate of 1 March alone adds CreatedDate >= 1 March 00:00 to the
            // history predicate, and leaves the upper end open.
            filter = filter.And(issueStatusHistory => (issueStatusHistory.CreatedDate >= fromDateTimeOffset));
          }

          var toDate = property?.ToDate;
          if (toDate.HasValue)
          {
            var toDateTimeOffset = new DateTimeOffset(toDate.Value.Date);
            filter = filter.And(issueStatusHistory => (issueStatusHistory.CreatedDate < toDateTimeOffset));
          }

          // The returned builder is discarded here as well, and the incoming builder is returned.
          filterBuilder.AddLinkedEntityAttributeFilter(filter);

          return filterBuilder;
        }));
      yield return statusUpdatedOnDateFilter;

      // This criterion matches the current assignee's team. The "once" criterion further down uses
      // the same clause against past assignments.
      var assignedToTeamFilter = _enumMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueAssignedToTeamCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-clipboard-account"));
      assignedToTeamFilter.Id = "assignedToTeam";
      assignedToTeamFilter.SetUp<ITeam>(
        async () => (await _teamService.GetAllTeamsAsync()).ToList(),
        team => new EnumItemViewModelAdapter<ITeam>(team.Id, team, t => t.Name));
      assignedToTeamFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          if (assignedToTeamFilter.SelectedValues.Any() == false) return filterBuilder;

          // The predicate targets IVirtualAssignee<IIssue>, the assignee linked to the issue.
          var aFilter = PredicateBuilder.False<IVirtualAssignee<IIssue>>();
          foreach (var vm in assignedToTeamFilter.SelectedValues)
          {
            var teamId = (vm as EnumItemViewModelAdapter<ITeam>).Value.Id;
            // The null check comes before the id access, so assignees without a team are skipped
            // instead of failing.
            aFilter = aFilter.Or(assignee => (assignee.Team != null) && (assignee.Team.Id == teamId));
          }

          return filterBuilder.AddLinkedEntityAttributeFilter(aFilter);
        }));
      yield return assignedToTeamFilter;

      // The label follows the selected team's name through WhenAnyValue. The team id itself is
      // read when the query is built, not when the filter is created.
      var assignedToMyTeamFilter = _staticSingleStringValueFilterViewModelProvider(Strings.UnifiedSearchIssueAssignedToMyTeamCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-clipboard-account"), _userManager.WhenAnyValue(m => m.SelectedTeam.Name));
      assignedToMyTeamFilter.Id = "assignedToMyTeam";
      // This criterion has no input to check, so its component adds a clause every time it runs.
      assignedToMyTeamFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          var aFilter = PredicateBuilder.False<IVirtualAssignee<IIssue>>();
          // With no selected team the id is null, and the comparison then runs against null.
          var myTeamId = _userManager.SelectedTeam?.Id;
          // For example, if the selected team's Id is T, an assignee qualifies only when its Team
          // is set and that Team.Id equals T.
          aFilter = aFilter.Or(assignee => (assignee.Team != null) && (assignee.Team.Id == myTeamId));

          return filterBuilder.AddLinkedEntityAttributeFilter(aFilter);
        }));
      yield return assignedToMyTeamFilter;

      // The team list is loaded and shown the same way as for the current-assignee criterion; only
      // the way the filter is added differs.
      var onceAssignedToTeamFilter = _enumMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueOnceAssignedToTeamCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-clipboard-account"));
      onceAssignedToTeamFilter.Id = "onceAssignedToTeam";
      onceAssignedToTeamFilter.SetUp<ITeam>(
        async () => (await _teamService.GetAllTeamsAsync()).ToList(),
        team => new EnumItemViewModelAdapter<ITeam>(team.Id, team, t => t.Name));
      onceAssignedToTeamFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          if (onceAssignedToTeamFilter.SelectedValues.Any() == false) return filterBuilder;

          var aFilter = PredicateBuilder.False<IVirtualAssignee<IIssue>>();
          foreach (var vm in onceAssignedToTeamFilter.SelectedValues)
          {
            // Each selected team adds a clause with the same team null check as the
            // current-assignee criterion.
            var teamId = (vm as EnumItemViewModelAdapter<ITeam>).Value.Id;
            aFilter = aFilter.Or(assignee => (assignee.Team != null) && (assignee.Team.Id == teamId));
          }

          // The history variant looks through past assignments, while the filters without "once"
          // use the linked-entity method on the current assignee only.
          return filterBuilder.AddLinkedHistoryEntityAttributeFilter(aFilter);
        }));
      yield return onceAssignedToTeamFilter;

      // This criterion matches users who appear in any past assignment, not only the current one.
      var onceAssignedToUserFilter = _enumMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueOnceAssignedToUserCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-clipboard-account"));
      onceAssignedToUserFilter.Id = "onceAssignedToUser";
      onceAssignedToUserFilter.SetUp<IUser>(
        async () => (await _userService.GetAllUsersAsync()).ToList(),
        user => new EnumItemViewModelAdapter<IUser>(user.Id, user, t => t.DisplayName));
      onceAssignedToUserFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          if (onceAssignedToUserFilter.SelectedValues.Any() == false) return filterBuilder;

          var aFilter = PredicateBuilder.False<IVirtualAssignee<IIssue>>();
          foreach (var vm in onceAssignedToUserFilter.SelectedValues)
          {
            // The user comes from the IUser adapter that SetUp built for this criterion.
            var userId = (vm as EnumItemViewModelAdapter<IUser>).Value.Id;
            // Only assignees with a user list are considered. A match needs the selected user id
            // in that list, so a group assignment counts for each of its members.
            aFilter = aFilter.Or(assignee => (assignee.UserIds != null) && (assignee.UserIds.Contains(userId)));
          }

          // Going through history means a user who was removed from the assignment still finds the
          // issue.
          return filterBuilder.AddLinkedHistoryEntityAttributeFilter(aFilter);
        }));
      yield return onceAssignedToUserFilter;

      // This criterion looks at the current assignee only.
      var assignedToUserFilter = _enumMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueAssignedToUserCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-clipboard-account-outline"));
      assignedToUserFilter.Id = "assignedToUser";
      assignedToUserFilter.SetUp<IUser>(
        async () => (await _userService.GetAllUsersAsync()).ToList(),
        user => new EnumItemViewModelAdapter<IUser>(user.Id, user, t => t.DisplayName));
      assignedToUserFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          if (assignedToUserFilter.SelectedValues.Any() == false) return filterBuilder;

          var aFilter = PredicateBuilder.False<IVirtualAssignee<IIssue>>();
          foreach (var vm in assignedToUserFilter.SelectedValues)
          {
            var userId = (vm as EnumItemViewModelAdapter<IUser>).Value.Id;
            aFilter = aFilter.Or(assignee => (assignee.UserIds != null) && (assignee.UserIds.Contains(userId)));
          }

          // This uses the current-assignee method, while the once-assigned-to-user criterion sends
          // the same clause through history.
          return filterBuilder.AddLinkedEntityAttributeFilter(aFilter);
        }));
      yield return assignedToUserFilter;

      // The displayed value follows LoggedInUser.DisplayName. The user's id is read only when the
      // component runs.
      var assignedToMeFilter = _staticSingleStringValueFilterViewModelProvider(Strings.UnifiedSearchIssueAssignedToMeCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-clipboard-account-outline"), _userManager.WhenAnyValue(m => m.LoggedInUser.DisplayName));
      assignedToMeFilter.Id = "assignedToMe";
      // Like the "my team" criterion, this one has no Any check and always adds its clause.
      assignedToMeFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          var aFilter = PredicateBuilder.False<IVirtualAssignee<IIssue>>();
          // With no logged-in user the id is null, and Contains then looks for null in each list.
          var myUserId = _userManager.LoggedInUser?.Id;
          // For example, if the logged-in user's id is U, an assignee whose UserIds list is [U, V]
          // matches. An assignee with no list is skipped by the null check.
          aFilter = aFilter.Or(assignee => (assignee.UserIds != null) && (assignee.UserIds.Contains(myUserId)));

          return filterBuilder.AddLinkedEntityAttributeFilter(aFilter);
        }));
      yield return assignedToMeFilter;

      // Controllers are matched through IVirtualController<IIssue>, with the same team null check
      // that the assignee criteria use.
      var controlledByTeamFilter = _enumMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueControlledByTeamCriteriaTitle, MaterialIconsHelper.FromCode("vpn_key"));
      controlledByTeamFilter.Id = "controlledByTeam";
      controlledByTeamFilter.SetUp<ITeam>(
        async () => (await _teamService.GetAllTeamsAsync()).ToList(),
        team => new EnumItemViewModelAdapter<ITeam>(team.Id, team, t => t.Name));
      controlledByTeamFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          if (controlledByTeamFilter.SelectedValues.Any() == false) return filterBuilder;

          var aFilter = PredicateBuilder.False<IVirtualController<IIssue>>();
          foreach (var vm in controlledByTeamFilter.SelectedValues)
          {
            var teamId = (vm as EnumItemViewModelAdapter<ITeam>).Value.Id;
            // Each clause requires a set Team whose Id equals the selected team's id.
            aFilter = aFilter.Or(controller => (controller.Team != null) && (controller.Team.Id == teamId));
          }

          return filterBuilder.AddLinkedEntityAttributeFilter(aFilter);
        }));
      yield return controlledByTeamFilter;

      // The label follows the selected team's name, and the team id is read when the component
      // runs.
      var controlledByMyTeamFilter = _staticSingleStringValueFilterViewModelProvider(Strings.UnifiedSearchIssueControlledByMyTeamCriteriaTitle, MaterialIconsHelper.FromCode("vpn_key"), _userManager.WhenAnyValue(m => m.SelectedTeam.Name));
      controlledByMyTeamFilter.Id = "controlledByMyTeam";
      controlledByMyTeamFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          var aFilter = PredicateBuilder.False<IVirtualController<IIssue>>();
          // With no selected team this id is null, and the clause then compares controller team
          // ids with null.
          var myTeamId = _userManager.SelectedTeam?.Id;
          aFilter = aFilter.Or(controller => (controller.Team != null) && (controller.Team.Id == myTeamId));

          return filterBuilder.AddLinkedEntityAttributeFilter(aFilter);
        }));
      yield return controlledByMyTeamFilter;

      // This criterion searches past controllers through history instead of only the current one.
      var onceControlledByTeamFilter = _enumMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueOnceControlledByTeamCriteriaTitle, MaterialIconsHelper.FromCode("vpn_key"));
      onceControlledByTeamFilter.Id = "onceControlledByTeam";
      onceControlledByTeamFilter.SetUp<ITeam>(
        async () => (await _teamService.GetAllTeamsAsync()).ToList(),
        team => new EnumItemViewModelAdapter<ITeam>(team.Id, team, t => t.Name));
      onceControlledByTeamFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          if (onceControlledByTeamFilter.SelectedValues.Any() == false) return filterBuilder;

          var aFilter = PredicateBuilder.False<IVirtualController<IIssue>>();
          foreach (var vm in onceControlledByTeamFilter.SelectedValues)
          {
            var teamId = (vm as EnumItemViewModelAdapter<ITeam>).Value.Id;
            aFilter = aFilter.Or(controller => (controller.Team != null) && (controller.Team.Id == teamId));
          }

          // As with assignment, history matching finds issues whose controlling team was ever one
          // of the selected teams.
          return filterBuilder.AddLinkedHistoryEntityAttributeFilter(aFilter);
        }));
      yield return onceControlledByTeamFilter;

      // Scanned QR contents are entered as values. They are matched against recorded field scans,
      // not against issue attributes.
      var barCodeScanningFilter = _barcodeScanningMultiValueFilterViewModelProvider(Strings.UnifiedSearchIssueScannedQRCodeCriteriaTitle, IcoFontHelper.FromCode("icofont-qr-code"));
      barCodeScanningFilter.Id = "barcodeScanning";
      barCodeScanningFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          if (barCodeScanningFilter.Values.Any() == false) return filterBuilder;

          var aFilter = PredicateBuilder.False<IVirtualFieldHistoryScanningInfo>();
          // The scanning type is held in a local so the expression captures a plain value. Only
          // scan records of the QRCode type can match.
          var scanningType = ScanningType.QRCode;
          // For example, two scanned values give two clauses, each pairing the QR code type with
          // one content hash.
          foreach (var scannedContent in barCodeScanningFilter.Values)
          {
            // Stored scans carry a SHA-256 hash of their content, so the scanned text is hashed
            // the same way and compared hash to hash, together with the QR code scanning type.
            var contentHash = scannedContent.ComputeSha256Hash();
            aFilter = aFilter.Or(info => (info.ScanningType == scanningType) && (info.ScanningContentHash == contentHash));
          }

          // The predicate targets IVirtualFieldHistoryScanningInfo, the scan records linked to the
          // issue.
          return filterBuilder.AddLinkedEntityAttributeFilter(aFilter);
        }));
      yield return barCodeScanningFilter;

      // The view model is always created, but it is yielded only when IsSupported is true.
      var nfcScanningFilter = _nfcTagScanningMultiValueFilterViewModelProvider(Strings.UnifiedSearchProcessScannedNFCTagCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-nfc-variant"));
      nfcScanningFilter.Id = "nfcTagScanningTagIdentifier";
      // Without NFC support the filter is never yielded, so callers get one criterion fewer and
      // must not rely on a fixed count or position.
      if (nfcScanningFilter.IsSupported)
      {
        nfcScanningFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
          filterBuilder =>
          {
            // NFC criteria read TagIdentifiers instead of Values, and return the builder unchanged
            // when there are none.
            if (nfcScanningFilter.TagIdentifiers.Any() == false) return filterBuilder;

            var aFilter = PredicateBuilder.False<IVirtualFieldHistoryNFCScanningInfo>();
            foreach (var tagIdentifier in nfcScanningFilter.TagIdentifiers)
            {
              // The stored identifier may be in either byte order, so each entered identifier is
              // matched as typed and with its bytes reversed. For example, hex "0A1B2C" also
              // matches "2C1B0A".
              var normalTagByteOrder = tagIdentifier.FromHexStringToByteArray();
              // Enumerable.Reverse yields the bytes in reverse order, and ToArray turns them into
              // a new array, so the forward array is left as it was.
              var reversedTagByteOrder = normalTagByteOrder.Reverse().ToArray();
              var normalTagIdentifier = tagIdentifier;
              // The reversed form is re-encoded by ToHexString. The forward form is the text as
              // entered, without a decode and re-encode round trip.
              var reversedTagIdentifier = reversedTagByteOrder.ToHexString();

              // Each identifier adds one clause with two alternatives, so an entry matches a
              // record stored in either byte order.
              aFilter = aFilter.Or(info => (info.TagIndentifier == normalTagIdentifier)
                                           || (info.TagIndentifier == reversedTagIdentifier));
            }

            return filterBuilder.AddLinkedEntityAttributeFilter(aFilter);
          }));
        yield return nfcScanningFilter;
      }

      // The value shown is a fixed localized string; the filter has no user input of its own.
      var hideClosedItemFilter = _staticSingleStringValueFilterViewModelProvider(Strings.UnifiedSearchIssueHideClosedItemCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-clipboard-account-outline"), Observable.Return(Strings.UnifiedSearchIssueHideClosedItemCriteriaValue));
      hideClosedItemFilter.Id = "hideClosedItem";
      // This criterion cannot be enabled, and when its component runs it always excludes issues
      // whose linked status is terminal.
      hideClosedItemFilter.CanBeEnabled = false;
      hideClosedItemFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          // The explicit type argument names the linked entity, because the lambda alone does not
          // fix its parameter type. For example, an issue whose linked status has IsTerminal set
          // to true is dropped.
          return filterBuilder.AddLinkedEntityAttributeFilter<IIssueStatus>(s => s.IsTerminal == false);
        }));
      yield return hideClosedItemFilter;

      // No field template picker is passed to the view model here; the issue picker is handed to
      // each condition builder in SetUp instead.
      var fieldDataConditionFilter = _fieldDataFilterViewModelProvider(Strings.UnifiedSearchIssueIssueFieldDataCriteriaTitle, MaterialDesignIconsHelper.FromCode("mdi-database-search"), null);
      fieldDataConditionFilter.Id = "issueFieldDataCondition";
      // Templates are kept to the given subcategory by Subcategory.Id, grouped by Code, reduced to
      // the newest by CreatedDate, and sorted by title. For example, if code Q exists in two
      // versions, only the later one becomes a condition builder, created from that version's id,
      // title and code.
      fieldDataConditionFilter.SetUp<IIssueTemplate>(
        async () => new IGrouping<string, IIssueTemplate>[]
        {
          new Grouping<string, IIssueTemplate>()
          {
            // All templates sit in a single group headed by the criterion's own title.
            Key = Strings.UnifiedSearchIssueIssueFieldDataCriteriaTitle,
            Values = (await _issueService.GetAllCurrentIssueTemplateInfoAsync()).Select(agg => agg.IssueTemplate).Where(template => (subcategory == null) || (template.Subcategory.Id == subcategory.Id)).GroupBy(template => template.Code).Select(template => template.OrderByDescending(t => t.CreatedDate).First()).OrderBy(issueTemplate => issueTemplate.Title).ToList()
          }
        },
        issueTemplate =>
          _templateFieldDataConditionBuilderViewModelFactory(
            _issueFieldTemplatePicker,
            issueTemplate.Id,
            issueTemplate.Title,
            issueTemplate.Code));
      fieldDataConditionFilter.AttachFilterComponent<IIssue>(new LambdaFilterComponent<IIssue>(
        filterBuilder =>
        {
          // The criterion does nothing until at least one template condition is selected.
          if (fieldDataConditionFilter.SelectedValues.Any() == false) return filterBuilder;

          // Each selected condition adds its own template-code clause, and these are combined
          // with Or. The composer then adds the field-value conditions to the same builder.
          var templateCodeFilter = PredicateBuilder.False<IIssue>();
          // For example, conditions for the codes A and B give False Or (Code == A) Or (Code ==
          // B), which keeps issues of either template.
          foreach (var fieldDataCondition in fieldDataConditionFilter.SelectedValues)
          {
            var templateCode = fieldDataCondition.TemplateCode;
            // The code is copied to a local first, so the expression captures a plain string
            // rather than the view model.
            templateCodeFilter = templateCodeFilter.Or(i => (i.IssueTemplate.Code == templateCode));
          }

          // The returned builder is not kept, so the composer receives the same builder instance
          // that came in.
          filterBuilder.AddAttributeFilter(templateCodeFilter);

          // The composer returns the builder that must be used from here on, so its result is
          // returned instead of the incoming builder.
          return _fieldDataFilterBuilderComposer(fieldDataConditionFilter, filterBuilder);
        }));
      // This is the last criterion, and enumeration ends after it.
      yield return fieldDataConditionFilter;
    }
  }
}
