/*
 * Chooses a DataTemplate by the item's runtime type from a list of Type-to-template entries,
 * optionally matching the type's interfaces too. Otherwise it falls back to FallbackDataTemplate.
 * A matched template that is itself a selector is asked in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Core
{
    public class TypedDataTemplateSelector : DataTemplateSelector
    {
        private readonly Lazy<IDictionary<Type, DataTemplate>> _dataTemplateMapping;

        public TypedDataTemplateSelector()
        {
            TypedDataTemplates = new List<DictionaryEntry>();
            // The lookup is built on the first selection, so entries added afterwards are ignored.
            // Duplicate types make ToDictionary throw ArgumentException, and a non-Type key
            // becomes null and throws ArgumentNullException.
            _dataTemplateMapping = new Lazy<IDictionary<Type, DataTemplate>>(() =>
                TypedDataTemplates.ToDictionary(e => e.Key as Type, e => e.Value as DataTemplate));
        }

        public DataTemplate FallbackDataTemplate { get; set; }

        public bool ItemInterfacedBasedSelection { get; set; }

        public IList<DictionaryEntry> TypedDataTemplates { get; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item != null)
            {
                // The exact type is tried first, then its interfaces. Base classes are never
                // searched, so a subclass misses an entry keyed on its parent.
                var dataTemplateType = ItemInterfacedBasedSelection ? new [] {item.GetType()}.Concat(item.GetType().GetInterfaces()): new [] {item.GetType()};
                
                foreach (var dataTemplateT in dataTemplateType)
                {
                    if (_dataTemplateMapping.Value.TryGetValue(dataTemplateT, out var dataTemplate))
                    {
                        if (dataTemplate is DataTemplateSelector selector)
                            return selector.SelectTemplate(item, container);
                        return dataTemplate;
                    }
                }
            }


            // Reached for null items and for items with no matching entry.
            return FallbackDataTemplate;
        }
    }
}
