/*
 * Checks that an issue number filter, enabled through the unified search view model, reaches the
 * delegate's search as an attribute condition. View models are built by reflection with New. New
 * fills each constructor parameter from the given values, parameter defaults, a logger, the
 * immediate scheduler, stubs for interfaces and do-nothing delegates. The number filter factory
 * captures the filter it creates so the test can drive it directly.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Business.Contract.Model.Issue;
using Business.Contract.Service.Search;
using Business.Service.Search;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Icon;
using Presentation.Implementation.Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.UnifiedSearch.Filter;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue;
using Program.Tests.Common;
using Xunit;

namespace Program.Tests.Presentation.ViewModel
{
    public class UnifiedSearchViewModelTests
    {
        private static readonly ISchedulerProvider Scheduler = new ImmediateSchedulerProvider();

        /// <summary>
        /// Builds T from its first constructor: given values by type, optional ones left at their default,
        /// interfaces as stubs, delegates answering default, the rest null.
        /// </summary>
        internal static T New<T>(params object[] given) => (T)New(typeof(T), given);

        /// <summary>
        /// Always uses the first public constructor. For each parameter, the first given value of a
        /// matching type wins. A null given value never matches IsInstanceOfType, so it falls
        /// through to the other cases.
        /// </summary>
        private static object New(Type type, object[] given) => type.GetConstructors()[0].Invoke(type.GetConstructors()[0].GetParameters()
            .Select(p => given.FirstOrDefault(p.ParameterType.IsInstanceOfType)
                         ?? (p.HasDefaultValue ? p.DefaultValue
                             : p.ParameterType == typeof(ILogger) ? new RecordingLogger()
                             : p.ParameterType == typeof(ISchedulerProvider) ? Scheduler
                             : p.ParameterType.IsInterface ? typeof(Stub<>).MakeGenericType(p.ParameterType).GetMethod("Create").Invoke(null, null)
                             : typeof(Delegate).IsAssignableFrom(p.ParameterType) ? Nothing(p.ParameterType)
                             : null)).ToArray());

        /// <summary>
        /// Compiles a lambda of the delegate's type that ignores its parameters and returns the
        /// default of its return type.
        /// </summary>
        private static Delegate Nothing(Type type)
        {
            var invoke = type.GetMethod("Invoke");
            return Expression.Lambda(type, Expression.Default(invoke.ReturnType), invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType))).Compile();
        }

        /// <summary>
        /// Gives a filter factory that passes the name and icon on to New.
        /// </summary>
        private static Func<string, IFontBasedIcon, T> Filter<T>() => (name, icon) => New<T>(name, icon);

        [Fact]
        public void IssueNumberFilterReachesTheSearchAsAnAttributeCondition()
        {
            // Stays null until the provider asks the number filter factory for a filter.
            IntegerMultiValueFilterViewModel numberFilter = null;
            var provider = New<IssueFinderUnifiedSearchFilterProvider>(
                Filter<DateFilterViewModel>(), Filter<FreeTextMultiValueFilterViewModel>(), Filter<BarcodeScanningMultiValueFilterViewModel>(),
                Filter<NFCTagIdentifierScanningMultiValueFilterViewModel>(), Filter<EnumMultiValueFilterViewModel>(),
                Filter<GroupedEnumMultiValueFilterViewModel>(), Filter<GroupedEnumSingleValueFilterViewModel>(),
                new Func<string, IFontBasedIcon, IntegerMultiValueFilterViewModel>((n, i) => numberFilter ??= New<IntegerMultiValueFilterViewModel>(n, i)),
                new Func<string, IFontBasedIcon, IObservable<string>, StaticSingleStringValueFilterViewModel>((n, i, _) => New<StaticSingleStringValueFilterViewModel>(n, i)),
                new Func<string, IFontBasedIcon, IFieldTemplatePicker, FieldDataFilterViewModel>((n, i, _) => New<FieldDataFilterViewModel>(n, i)),
                RuntimeHelpers.GetUninitializedObject(typeof(IssueFieldTemplatePicker)));
            var searchDelegate = Stub<IIssueUnifiedSearchViewModelDelegate>.Create();
            var vm = New<IssueUnifiedSearchViewModel>(provider, searchDelegate.Object,
                new Func<ISearchWithFieldFilterBuilder<IIssue>>(() => new SearchWithFieldFilterBuilder<IIssue>()));
            vm.Activator.Activate();
            // No filter is enabled right after activation.
            Assert.Empty(vm.EnabledFilters);

            // Subscribe starts each command; with the immediate scheduler it has finished before
            // the next line.
            numberFilter.EnableFilterCommand.Execute().Subscribe();
            numberFilter.Values.Add(42);
            vm.ApplyFiltersCommand.Execute().Subscribe();

            // The search is the first argument of the latest PerformSearchAsync call.
            var query = (ISearchWithFieldFilter<IIssue>)searchDelegate.Call("PerformSearchAsync")[0];
            // Exactly one attribute filter is expected. Its compiled predicate accepts issue 42
            // and rejects issue 7.
            var condition = query.AttributeFilters.Single().PredicateExpression.Compile();
            Assert.True(condition(Issue(42)));
            Assert.False(condition(Issue(7)));
        }

        /// <summary>
        /// Number is answered as a boxed int built from an int?.
        /// </summary>
        private static IIssue Issue(int number) => Stub<IIssue>.Create().Returns("get_Number", (int?)number).Object;
    }
}
