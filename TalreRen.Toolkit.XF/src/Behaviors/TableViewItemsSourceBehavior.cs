/*
 * Builds a TableView's sections from a bound ItemsSource and ItemTemplate. Every rebuild clears
 * Root and adds, in order, HeaderTableSections, one TableSection per group of items, and
 * FooterTableSections. ItemsSource is read as groups when it is a sequence of IGrouping<string,
 * object>, with each key used as a section title; otherwise all items form one section titled
 * SectionTitle. A rebuild runs on attach, when any of the four bindable properties changes, and on
 * any CollectionChanged from an observable ItemsSource; before attach it does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public class TableViewItemsSourceBehavior : BaseBehavior<TableView>
    {
        public static readonly BindableProperty SectionTitleProperty =
            BindableProperty.Create(
                nameof(SectionTitle),
                typeof(string),
                typeof(TableViewItemsSourceBehavior),
                null);

        public static readonly BindableProperty SectionTextColorProperty =
            BindableProperty.Create(
                nameof(SectionTextColor),
                typeof(Color),
                typeof(TableViewItemsSourceBehavior),
                null);

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(
                nameof(ItemsSource),
                typeof(IEnumerable),
                typeof(TableViewItemsSourceBehavior),
                null);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(
                nameof(ItemTemplate),
                typeof(DataTemplate),
                typeof(TableViewItemsSourceBehavior),
                null);

        public string SectionTitle
        {
            get { return (string)GetValue(SectionTitleProperty); }
            set { SetValue(SectionTitleProperty, value); }
        }

        public Color SectionTextColor
        {
            get { return (Color)GetValue(SectionTextColorProperty); }
            set { SetValue(SectionTextColorProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Read only during a rebuild; editing this list or FooterTableSections does not by itself
        /// refresh the table.
        /// </summary>
        public IList<TableSection> HeaderTableSections { get; } = new List<TableSection>();

        public IList<TableSection> FooterTableSections { get; } = new List<TableSection>();

        protected override void OnAttachedTo(TableView view)
        {
            base.OnAttachedTo(view);

            UpdateTableView();
        }

        protected override void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);

            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                // Runs before the change while ItemsSource still holds the old collection, so its
                // CollectionChanged handler is removed.
                UnsubscribeToCollectionChangedIfNeeded(ItemsSource);
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                UpdateTableView();
                // Subscribes to the new collection, if it raises CollectionChanged, so later adds
                // and removes trigger a rebuild.
                SubscribeToCollectionChangedIfNeeded(ItemsSource);
            }
            else if (propertyName == ItemTemplateProperty.PropertyName)
            {
                UpdateTableView();
            }
            else if (propertyName == SectionTitleProperty.PropertyName)
            {
                UpdateTableView();
            }
            else if (propertyName == SectionTextColorProperty.PropertyName)
            {
                UpdateTableView();
            }
        }

        void UpdateTableView()
        {
            if (!IsAttached)
            {
                return;
            }

            // The whole table is rebuilt each time; clearing first keeps sections from piling up
            // across rebuilds.
            View.Root.Clear();

            if (HeaderTableSections.Count > 0)
            {
                View.Root.Add(HeaderTableSections);
            }

            // Without both a template and a source, only the header and footer sections are shown.
            if (ItemTemplate != null && ItemsSource != null)
            {
                // Through covariance a list of IGrouping<string, Person> also matches when Person
                // is a class; groups of value types do not match, so the grouping objects
                // themselves become the items of a single section.
                var groupedItemsSource = ItemsSource as IEnumerable<IGrouping<string, object>>;

                if (groupedItemsSource == null)
                {
                    // Example: ItemsSource [a, b, c] becomes one section titled SectionTitle with
                    // three cells.
                    groupedItemsSource = new IGrouping<string, object>[]
                    {
                        new Grouping<string, object>
                        {
                            Key = SectionTitle,
                            Values = ItemsSource.Cast<object>(),
                        },
                    };
                }

                foreach (var item in groupedItemsSource)
                {
                    var tableSection = new TableSection
                    {
                        Title = item.Key,
                        TextColor = SectionTextColor,
                    };

                    var cells =
                        item
                        .Select(o =>
                        {
                            var template = ItemTemplate;

                            // A DataTemplateSelector picks a template per item, with the TableView
                            // as container.
                            if (ItemTemplate is DataTemplateSelector templateSelector)
                            {
                                template = templateSelector.SelectTemplate(o, View);
                            }

                            // A template whose content is not a Cell gives null here, and the
                            // Where below drops that item, so it gets no row.
                            var cell = template.CreateContent() as Cell;

                            if (cell == null)
                            {
                                return null;
                            }

                            cell.BindingContext = o;

                            return cell;
                        })
                        .Where(c => c != null)
                        .ToList();

                    tableSection.Add(cells);

                    View.Root.Add(tableSection);
                }
            }

            if (FooterTableSections.Count > 0)
            {
                View.Root.Add(FooterTableSections);
            }
        }

        void SubscribeToCollectionChangedIfNeeded(IEnumerable enumerable)
        {
            if (enumerable is INotifyCollectionChanged collection)
            {
                collection.CollectionChanged += OnCollectinChanged;
            }
        }

        void UnsubscribeToCollectionChangedIfNeeded(IEnumerable enumerable)
        {
            if (enumerable is INotifyCollectionChanged collection)
            {
                collection.CollectionChanged -= OnCollectinChanged;
            }
        }

        /// <summary>
        /// Any kind of collection change, even a single add, rebuilds the whole table.
        /// </summary>
        void OnCollectinChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            UpdateTableView();
        }

        /// <summary>
        /// Minimal IGrouping used to wrap an ungrouped source; enumeration goes straight to Values,
        /// so the items are read when the section is built, not when the wrapper is made.
        /// </summary>
        class Grouping<TK, TV> : IGrouping<TK, TV>
        {
            public TK Key { get; set; }

            public IEnumerable<TV> Values { get; set; }

            public IEnumerator<TV> GetEnumerator() => Values.GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => Values.GetEnumerator();
        }
    }
}
