/*
 * Immutable options for a finder screen: an optional subcategory that scopes the finder, and
 * whether adding items is allowed.
 */
using Business.Contract.Model.Category;

namespace Presentation.ViewModel.Finder
{
    public readonly struct FinderOptions
    {
        private FinderOptions(ISubcategory subcategory = null, bool allowAddingItems = false)
        {
            Subcategory = subcategory;
            AllowAddingItems = allowAddingItems;
        }

        public ISubcategory Subcategory { get; }

        public bool AllowAddingItems { get; }

        /// <summary>
        /// Gives no subcategory with adding disallowed, whereas From() called without arguments
        /// allows adding.
        /// </summary>
        public static FinderOptions Default()
        {
            return new FinderOptions();
        }

        public static FinderOptions From(ISubcategory subcategory = null, bool allowAddingItems = true)
        {
            return new FinderOptions(subcategory, allowAddingItems);
        }
    }
}
