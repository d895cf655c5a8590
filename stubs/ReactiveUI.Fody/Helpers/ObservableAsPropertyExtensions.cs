// Stands in for ReactiveUI.Fody's ToPropertyEx; pairs with the [ObservableAsProperty] weaving in ../Weaver.
using System;
using System.Linq.Expressions;
using System.Reactive.Concurrency;
using System.Reflection;

namespace ReactiveUI.Fody.Helpers
{
    public static class ObservableAsPropertyExtensions
    {
        /// <summary>
        /// Makes an ObservableAsPropertyHelper of the observable for the [ObservableAsProperty]
        /// property that <paramref name="property"/> names, and stores it in the field the weaver
        /// added for that property, so that the woven getter returns its latest value.
        /// </summary>
        public static ObservableAsPropertyHelper<TRet> ToPropertyEx<TObj, TRet>(
            this IObservable<TRet> item,
            TObj source,
            Expression<Func<TObj, TRet>> property,
            bool deferSubscription = false,
            IScheduler scheduler = null)
            where TObj : class, IReactiveObject
        {
            var member = ((MemberExpression)property.Body).Member;
            var field = member.DeclaringType.GetField("$" + member.Name, BindingFlags.Instance | BindingFlags.NonPublic)
                ?? throw new InvalidOperationException($"{member.DeclaringType}.{member.Name} is not woven as an [ObservableAsProperty].");

            var helper = item.ToProperty(source, property, deferSubscription, scheduler);
            field.SetValue(source, helper);
            return helper;
        }
    }
}
