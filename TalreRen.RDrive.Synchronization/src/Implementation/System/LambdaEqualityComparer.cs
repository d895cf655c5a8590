/*
 * Builds IEqualityComparer instances from delegates. A comparer comes either from a full equality
 * function with an optional hash function, or from a property selector that compares objects by
 * one selected value.
 */
using System;
using System.Collections.Generic;
using TalreRen.RDrive.Synchronization.Extension;

namespace TalreRen.RDrive.Synchronization.Implementation.System
{
    internal class LambdaEqualityComparer<TObject> : IEqualityComparer<TObject>
    {
        private readonly Func<TObject, TObject, bool> _equalityEvaluator;
        private readonly Func<TObject, int>           _hashCodeGenerator;

        internal LambdaEqualityComparer(Func<TObject, TObject, bool> equalityEvaluator, Func<TObject, int>? hashCodeGenerator = null)
        {
            equalityEvaluator.AssertNotNull(nameof(equalityEvaluator));
            _equalityEvaluator = equalityEvaluator;
            _hashCodeGenerator = hashCodeGenerator;
        }

        public bool Equals(TObject x, TObject y)
        {
            return _equalityEvaluator(x, y);
        }

        public int GetHashCode(TObject obj)
        {
            // Without a hash generator, the object's own GetHashCode is used. A custom equality
            // function therefore needs a matching hash function for hashed collections, which
            // compare hashes before calling Equals.
            return _hashCodeGenerator != null ? _hashCodeGenerator(obj) : obj.GetHashCode();
        }
    }

    internal static class LambdaEqualityComparer
    {
        /// <summary>
        /// For example, Create&lt;Item, int&gt;(i =&gt; i.Id) treats two items with Id 7 as equal
        /// and hashes both with the default int comparer.
        /// </summary>
        public static LambdaEqualityComparer<TObject> Create<TObject, TProperty>(Func<TObject, TProperty> propertySelector, IEqualityComparer<TProperty>? equalityComparer = null)
        {
            equalityComparer ??= EqualityComparer<TProperty>.Default;

            // In the hash function, a null selected value fails the type pattern and hashes to 0,
            // which matches any other null.
            return Create<TObject>((x, y) =>
                                   {
                                       TProperty xp = propertySelector(x);
                                       TProperty yp = propertySelector(y);
                                       return equalityComparer.Equals(xp, yp);
                                   },
                                   obj => propertySelector(obj) is TProperty p ? equalityComparer.GetHashCode(p) : 0);
        }

        public static LambdaEqualityComparer<TObject> Create<TObject>(Func<TObject, TObject, bool> equalityEvaluator, Func<TObject, int>? hashCodeGenerator = null)
        {
            return new LambdaEqualityComparer<TObject>(equalityEvaluator, hashCodeGenerator);
        }
    }
}
