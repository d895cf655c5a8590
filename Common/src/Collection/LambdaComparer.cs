/*
 * Builds IComparer instances from delegates: one form wraps a whole comparison function, and the
 * other compares a projected property with a supplied or default comparer. The constructors are
 * internal, so outside code goes through the static Create, which builds the property form.
 */
using Common.Extension;
using System.Collections;
using System.Collections.Generic;

namespace Common.Collection
{
    public class LambdaComparer<TObject> : IComparer<TObject>
    {
        private readonly System.Func<TObject, TObject, int> _comparer;

        internal LambdaComparer(System.Func<TObject, TObject, int> comparer)
        {
            comparer.AssertNotNull(nameof(comparer));
            _comparer = comparer;
        }

        public int Compare(TObject x, TObject y)
        {
            return _comparer.Invoke(x, y);
        }
    }

    public class LambdaComparer<TObject, TProperty> : IComparer<TObject>
    {
        private readonly System.Func<TObject, TProperty> _propertySelector;

        private readonly IComparer<TProperty> _equalityComparer;

        internal LambdaComparer(System.Func<TObject, TProperty> propertySelector, IComparer<TProperty> equalityComparer = null)
        {
            propertySelector.AssertNotNull(nameof(propertySelector));
            _propertySelector = propertySelector;
            // Without a comparer the property type's default ordering is used; for a selector s =>
            // s.Length, comparing "ab" with "abc" compares 2 with 3 and returns a negative value.
            _equalityComparer = equalityComparer ?? Comparer<TProperty>.Default;
        }

        public int Compare(TObject x, TObject y)
        {
            TProperty val = _propertySelector(x);
            TProperty other = _propertySelector(y);
            return _equalityComparer.Compare(val, other);
        }
    }

    public static class LambdaComparer
    {
        public static LambdaComparer<TObject, TProperty> Create<TObject, TProperty>(System.Func<TObject, TProperty> propertySelector, IComparer<TProperty> comparer = null)
        {
            return new LambdaComparer<TObject, TProperty>(propertySelector, comparer);
        }
    }
}
