/*
 * Extension operators that compose Rx streams: logical combinations of several boolean streams,
 * filters and mappings by a condition or comparison, a completion trigger, shared subscription
 * setup and a transition detector. The logical and conditional operators rest on CombineLatest, so
 * they stay silent until every input has produced a value and then re-evaluate on each new value
 * from any input.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Common.Reactive.Extensions
{
    public static class ObservableOperatorExtensions
    {
        #region Boolean operations

        /// <summary>
        /// The result is true only while the latest value of every operand is true; e.g. a=true and
        /// b=false give false, and b turning true then emits true.
        /// </summary>
        public static IObservable<bool> And(
            this IObservable<bool> firstOperand,
            IObservable<bool> secondOperand,
            params IObservable<bool>[] otherOperands)
        {
            return ApplyLogicalOperatorOnMultipleObservables(
                (left, right) => left && right,
                firstOperand,
                secondOperand,
                otherOperands);
        }

        public static IObservable<bool> Or(
            this IObservable<bool> firstOperand,
            IObservable<bool> secondOperand,
            params IObservable<bool>[] otherOperands)
        {
            return ApplyLogicalOperatorOnMultipleObservables(
                (left, right) => left || right,
                firstOperand,
                secondOperand,
                otherOperands);
        }

        public static IObservable<bool> Not(
            this IObservable<bool> operand)
        {
            return operand.Select(value => !value);
        }

        /// <summary>
        /// Emits a Unit on every combined true, including repeated trues, not only on a change from
        /// false.
        /// </summary>
        public static IObservable<Unit> WhenAll(
            IObservable<bool> firstOperand,
            IObservable<bool> secondOperand,
            params IObservable<bool>[] otherOperands)
        {
            return And(firstOperand, secondOperand, otherOperands)
                .WhenTrue();
        }

        public static IObservable<Unit> WhenAny(
            IObservable<bool> firstOperand,
            IObservable<bool> secondOperand,
            params IObservable<bool>[] otherOperands)
        {
            return Or(firstOperand, secondOperand, otherOperands)
                .WhenTrue();
        }

        #endregion

        #region Conditional Emission

        public static IObservable<TReturn> When<TReturn>(
            this IObservable<TReturn> valueSource,
            IObservable<bool> condition)
        {
            // A value goes out whenever either input fires while the latest condition is true, so
            // a condition turning true re-emits the last source value.
            return valueSource.CombineLatest(
                    condition,
                    (value, shouldEmit) => (value, shouldEmit))
                .Where(agg => agg.shouldEmit)
                .Select(agg => agg.value);
        }

        public static IObservable<TReturn> WhenOtherwise<TReturn>(
            this IObservable<TReturn> valueSource,
            IObservable<bool> condition,
            TReturn valueOfWhenNot)
        {
            // Unlike When, a false condition emits valueOfWhenNot instead of suppressing, so every
            // combined update produces one output.
            return valueSource.CombineLatest(
                condition,
                (value, conditionResult) => conditionResult ? value : valueOfWhenNot);
        }

        public static IObservable<Unit> WhenTrue(this IObservable<bool> observable)
        {
            return observable.Where(value => value)
                .Select(_ => Unit.Default);
        }

        public static IObservable<Unit> WhenFalse(this IObservable<bool> observable)
        {
            return observable.Where(value => !value)
                .Select(_ => Unit.Default);
        }

        public static IObservable<TResult> WhenIs<TResult>(
            this IObservable<TResult> observable,
            TResult comparand)
        {
            // The static object.Equals treats two nulls as equal and null against a value as
            // unequal before calling the value's own Equals.
            return observable.Where(value => Equals(value, comparand));
        }

        public static IObservable<TResult> WhenNot<TResult>(
            this IObservable<TResult> observable,
            TResult comparand)
        {
            return observable.Where(value => !Equals(value, comparand));
        }

        public static IObservable<TResult> WhenIsNull<TResult>(
            this IObservable<TResult> observable)
        {
            // For a non-nullable value type TResult the comparison with null is always false, so
            // nothing passes.
            return observable.Where(value => value == null);
        }

        public static IObservable<TResult> WhenNotNull<TResult>(
            this IObservable<TResult> observable)
        {
            return observable.Where(value => value != null);
        }

        #endregion

        #region Comparable Emission

        public static IObservable<bool> Is<TSource>(this IObservable<TSource> observable, TSource comparand)
        {
            return observable.Select(value => Equals(value, comparand));
        }

        public static IObservable<bool> IsNot<TSource>(this IObservable<TSource> observable, TSource comparand)
        {
            return observable.Select(value => !Equals(value, comparand));
        }

        public static IObservable<bool> IsNull<TSource>(this IObservable<TSource> observable)
        {
            return observable.Select(value => value == null);
        }

        public static IObservable<bool> IsNotNull<TSource>(this IObservable<TSource> observable)
        {
            return observable.Select(value => value != null);
        }

        #endregion

        public static IObservable<TResult> CompleteWhen<TResult>(
            this IObservable<TResult> observable,
            IObservable<Unit> whenObservable)
        {
            return Observable.Create<TResult>(observer =>
            {
                // The subject forwards values until the when-observable fires; after that, callers
                // subscribed to the result receive a completion signal.
                var subject = new Subject<TResult>();
                // The observer is attached first so no value later forwarded by the subject is
                // missed.
                var resultSubscription = subject.Subscribe(observer);
                // The when-subscription is made before the source one, so a when-observable firing
                // synchronously completes the subject while this is still null, which the
                // null-conditional dispose allows for.
                IDisposable subscription = null;

                // When the when-observable emits, dispose the main observable subscription
                // and complete the subject
                var whenSubscription = whenObservable.Select(_ => true)
                    .FirstOrDefaultAsync()
                    .Where(isFromWhenObservable => isFromWhenObservable)
                    .Subscribe(_ =>
                        {
                            // The first when value maps to true; FirstOrDefaultAsync yields false
                            // if the when-observable completes empty, which the filter drops, so
                            // that completion leaves the result open, while its error fails the
                            // result.
                            subscription?.Dispose();
                            subject.OnCompleted();
                        },
                        ex => subject.OnError(ex));

                subscription = observable.Subscribe(subject);

                // Disposing the result tears down the observer link, the when-trigger and the
                // source subscription together.
                return new CompositeDisposable(resultSubscription, whenSubscription, subscription);
            });
        }

        public static IObservable<TResult> Share<TResult>(
            this IObservable<TResult> observable, 
            CompositeDisposable disposeConnectionWith, 
            bool replay = true)
        {
            // Replay(1) hands a late subscriber the latest value; Publish gives it only values
            // emitted after it subscribes.
            var replayed = replay
                ? observable.Replay(1)
                : observable.Publish();

            if (disposeConnectionWith == null)
            {
                // RefCount connects on the first subscriber and disconnects when the last one
                // leaves, resubscribing to the source on the next.
                return replayed.RefCount();
            }

            // disposeConnectionWith is not null so we'll dispose when the binding
            // observable container gets disposed.
            replayed.Connect().DisposeWith(disposeConnectionWith);
            // Already connected, this stays hot whether or not anyone subscribes, until the
            // container is disposed.
            return replayed;
        }

        public static IObservable<TResult> Share<TResult>(
            this IObservable<TResult> observable,
            bool replay = true)
        {
            return observable.Share(null, replay);
        }

        public static IObservable<Unit> ChangedFromTo<TSource>(
            this IObservable<TSource> observable,
            TSource from,
            TSource to)
        {
            // previous starts at default(TSource), so without skippedFirst a first value equal to
            // the target would match whenever the start value is the default, such as null or 0.
            TSource previous = default(TSource);
            var skippedFirst = false;
            return observable.Scan(false, (_, newValue) =>
                {
                    // Example with from=A and to=B: values A, B, B give false, true, false, so one
                    // Unit is emitted on the change from A to B.
                    var result = skippedFirst && Equals(previous, from) && Equals(newValue, to);
                    previous = newValue;
                    skippedFirst = true;
                    return result;
                })
                .WhenTrue();
        }

        public static IObservable<Unit> ToUnit<TSource>(this IObservable<TSource> observable)
        {
            return observable.Select(_ => Unit.Default);
        }

        private static IObservable<bool> ApplyLogicalOperatorOnMultipleObservables(
            Func<bool, bool, bool> logicalOperator,
            IObservable<bool> firstOperand,
            IObservable<bool> secondOperand,
            params IObservable<bool>[] otherOperands)
        {
            // Operands fold left as (a op b) op c, each step adding a CombineLatest, so three
            // operands emit only after all three have produced a value.
            IObservable<bool> resultObservable = firstOperand
                .CombineLatest(secondOperand, (left, right) => logicalOperator(left, right));

            foreach (var otherOperand in otherOperands)
            {
                resultObservable = resultObservable.CombineLatest(
                    otherOperand,
                    (aggregateResult, otherOperandValue) => logicalOperator(aggregateResult, otherOperandValue));
            }

            return resultObservable;
        }
    }
}
