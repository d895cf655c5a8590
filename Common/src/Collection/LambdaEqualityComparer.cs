/*
 * Builds IEqualityComparer instances from delegates, either from an equality predicate with an
 * optional hash function, or from a property selector whose value is compared by an inner
 * comparer. Both constructors are internal and are reached through the two static Create
 * overloads.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Extension;

namespace Common.Collection
{
    public class LambdaEqualityComparer<TObject> : IEqualityComparer<TObject>
    {
        private readonly System.Func<TObject, TObject, bool> _equalityComparer;

        private readonly System.Func<TObject, int> _hashCodeGenerator;

        internal LambdaEqualityComparer(System.Func<TObject, TObject, bool> equalityComparer, System.Func<TObject, int> hashCodeGenerator = null)
        {
            _equalityComparer = equalityComparer;
            _hashCodeGenerator = hashCodeGenerator;
        }

        public bool Equals(TObject x, TObject y)
        {
            return _equalityComparer.Invoke(x, y);
        }

        public int GetHashCode(TObject obj)
        {
            // With no hash function the object's own GetHashCode is used, so the predicate must
            // treat as equal only objects whose own hashes already match, or hash-based
            // collections will not find them; a null object then throws.
            return _hashCodeGenerator?.Invoke(obj) ?? obj.GetHashCode();
        }
    }

    public class LambdaEqualityComparer<TObject, TProperty> : IEqualityComparer<TObject>
    {
        private readonly System.Func<TObject, TProperty> _propertySelector;

        private readonly IEqualityComparer<TProperty> _equalityComparer;

        internal LambdaEqualityComparer(System.Func<TObject, TProperty> propertySelector, IEqualityComparer<TProperty> equalityComparer = null)
        {
            propertySelector.AssertNotNull(nameof(propertySelector));
            _propertySelector = propertySelector;
            // Equality and hashing both go through the same selected value, so selecting an Id
            // makes two objects with Id 5 equal and both hash as the integer 5.
            _equalityComparer = equalityComparer ?? EqualityComparer<TProperty>.Default;
        }

        public bool Equals(TObject x, TObject y)
        {
            TProperty val = _propertySelector(x);
            TProperty other = _propertySelector(y);
            return _equalityComparer.Equals(val, other);
        }

        public int GetHashCode(TObject obj)
        {
            TProperty val = _propertySelector(obj);
            return _equalityComparer.GetHashCode(val);
        }
    }

    public static class LambdaEqualityComparer
    {
        public static LambdaEqualityComparer<TObject, TProperty> Create<TObject, TProperty>(System.Func<TObject, TProperty> propertySelector, IEqualityComparer<TProperty> equalityComparer = null)
        {
            return new LambdaEqualityComparer<TObject, TProperty>(propertySelector, equalityComparer);
        }

        public static LambdaEqualityComparer<TObject> Create<TObject>(System.Func<TObject, TObject, bool> equalityComparer, System.Func<TObject, int> hashCodeGenerator = null)
        {
            return new LambdaEqualityComparer<TObject>(equalityComparer, hashCodeGenerator);
        }
    }
}
