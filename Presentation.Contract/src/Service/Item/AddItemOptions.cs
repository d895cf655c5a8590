/*
 * Options for adding an item, holding a subcategory. The private constructor means instances come
 * from Builder, whose Build copies the subcategory.
 */
using Business.Contract.Model.Category;

namespace Presentation.Contract.Service.Item
{
    public class AddItemOptions
    {
        private AddItemOptions() { }

        public ISubcategory Subcategory { get; private set; }

        public class Builder
        {
            public ISubcategory Subcategory { get; set; }

            public AddItemOptions Build() => new AddItemOptions
            {
                Subcategory = Subcategory,
            };
        }
    }
}
