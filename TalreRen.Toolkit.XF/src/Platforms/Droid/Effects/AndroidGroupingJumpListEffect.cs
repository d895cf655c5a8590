/*
 * Adds fast scrolling with group titles to a grouped ListView or CollectionView on Android. Titles
 * come from evaluating the effect's GroupShortNameBinding against each group in ItemsSource. For a
 * ListView, the fast-scroll flags are saved and forced on, and the adapter is wrapped in a
 * decorator that also serves as the section indexer. OnDetached restores both the flags and the
 * original adapter. For a CollectionView, a FastScrollerBuilder is given a popup text provider.
 * Both providers share a base that lazily caches the cumulative group end offsets and the title
 * array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using ME.Quavizo.Android.Fastscroll;
using TalreRen.Toolkit.XF.Extensions;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using IGrouping = System.Linq.IGrouping<object, object>;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    [Preserve(AllMembers = true)]
    public class AndroidGroupingJumpListEffect : PlatformEffect
    {
        private bool _originalFastScrollEnabled;
        private bool _originalFastScrollAlwaysVisible;

        protected override void OnAttached()
        {
            // Only a Binding is accepted; any other binding type, or no effect at all, leaves the
            // view untouched.
            var titleBinding = (Element.Effects.FirstOrDefault(e => e is GroupingJumpListEffect)
                              as GroupingJumpListEffect)?.GroupShortNameBinding as Binding;
            if (titleBinding == default) return;

            var element = Element;
            var view = Control;

            if (element is Xamarin.Forms.ListView listView && view is Android.Widget.ListView flowListView)
            {
                // The previous flags are kept so that OnDetached can put them back.
                _originalFastScrollEnabled = flowListView.FastScrollEnabled;
                _originalFastScrollAlwaysVisible = flowListView.FastScrollAlwaysVisible;
                flowListView.FastScrollEnabled = true;
                flowListView.FastScrollAlwaysVisible = true;
                // The grouping list is captured now, but titles are read through a lambda, so they
                // reflect ItemsSource at the moment they are first requested.
                flowListView.Adapter = new ListAdapterSectionIndexerDecorator(
                    flowListView.Adapter,
                    new SectionIndexer(listView.ItemsSource as IEnumerable<IGrouping>,
                    () => GetSectionIndexTitles(listView.ItemsSource, titleBinding))
                );
            }
            
            if (element is CollectionView collectionView && view is AndroidX.RecyclerView.Widget.RecyclerView recyclerView)
            {
                var builder = new FastScrollerBuilder(recyclerView);
                builder.SetPopupTextProvider(new PopupTextProvider(collectionView.ItemsSource as IEnumerable<IGrouping>,
                                      () => GetSectionIndexTitles(collectionView.ItemsSource, titleBinding)));
                builder.Build();
            }
        }

        protected override void OnDetached()
        {
            var view = Control;
            // Undoing is done only while the adapter is still the decorator, so an adapter
            // replaced since attaching is left alone.
            if (Element is Xamarin.Forms.ListView && view is Android.Widget.ListView listView && listView.Adapter is ListAdapterSectionIndexerDecorator sectionIndexerDecorator)
            {
                listView.FastScrollEnabled = _originalFastScrollEnabled;
                listView.FastScrollAlwaysVisible = _originalFastScrollAlwaysVisible;
                listView.Adapter = sectionIndexerDecorator.InnerAdapter;
            }
        }

        private static string[] GetSectionIndexTitles(IEnumerable itemsSource, Binding titleBinding)
        {
            // Returns null when either input is missing.
            if (itemsSource == default || titleBinding == default) return default;
            return itemsSource.Cast<object>().Select(item => 
            {
                // A non-group item yields a null title, which keeps the array aligned with
                // ItemsSource.
                if (!(item is IGrouping grouping)) return null;
                // Each group gets its own clone, so setting Source never changes the shared
                // binding.
                var titleBindingClone = titleBinding.Clone();
                titleBindingClone.Source = grouping;
                return titleBindingClone.Evaluate() as string;
            }).ToArray();
        }

        /// <summary>
        /// Every list-adapter member forwards unchanged to the wrapped adapter, while the section
        /// members go to the indexer. This lets the ListView's fast scroller find a section indexer
        /// on its adapter.
        /// </summary>
        private class ListAdapterSectionIndexerDecorator : Java.Lang.Object, IListAdapter, ISectionIndexer
        {
            private readonly IListAdapter _innerAdapter;
            private readonly ISectionIndexer _innerSectionIndexer;

            public ListAdapterSectionIndexerDecorator(IListAdapter innerAdapter, ISectionIndexer innerSectionIndexer)
            {
                _innerAdapter = innerAdapter;
                _innerSectionIndexer = innerSectionIndexer;
            }

            public IListAdapter InnerAdapter => _innerAdapter;
            public int Count => _innerAdapter.Count;
            public bool HasStableIds => _innerAdapter.HasStableIds;
            public bool IsEmpty => _innerAdapter.IsEmpty;
            public int ViewTypeCount => _innerAdapter.ViewTypeCount;
            public bool AreAllItemsEnabled() => _innerAdapter.AreAllItemsEnabled();
            public Java.Lang.Object GetItem(int position) => _innerAdapter.GetItem(position);
            public long GetItemId(int position) => _innerAdapter.GetItemId(position);
            public int GetItemViewType(int position) => _innerAdapter.GetItemViewType(position);
            public Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent) => _innerAdapter.GetView(position, convertView, parent);
            public bool IsEnabled(int position) => _innerAdapter.IsEnabled(position);
            public void RegisterDataSetObserver(Android.Database.DataSetObserver observer) => _innerAdapter.RegisterDataSetObserver(observer);
            public void UnregisterDataSetObserver(Android.Database.DataSetObserver observer) => _innerAdapter.UnregisterDataSetObserver(observer);

            public int GetPositionForSection(int sectionIndex) => _innerSectionIndexer.GetPositionForSection(sectionIndex);
            public int GetSectionForPosition(int position) => _innerSectionIndexer.GetSectionForPosition(position);
            public Java.Lang.Object[] GetSections() => _innerSectionIndexer.GetSections();
        }

        private abstract class BaseSectionTextProvider : Java.Lang.Object
        {
            private readonly IEnumerable<IGrouping> _itemsSource;
            private readonly Func<string[]> _sectionTitlesProvider;

            /// <summary>
            /// Holds the running end offset of each group: for group sizes 3, 2 and 4 it becomes
            /// [3, 5, 9]. It is built on first read and cached after that.
            /// </summary>
            private int[] _sectionIndexes;
            protected int[] SectionIndexes
            {
                get
                {
                    if (_sectionIndexes == null) UpdateSectionIndexes();
                    return _sectionIndexes;
                }
            }
            /// <summary>
            /// Cached on first read; later changes to ItemsSource are not picked up unless
            /// UpdateSectionTitles is called.
            /// </summary>
            private string[] _sectionTitles;
            protected string[] SectionTitles
            {
                get
                {
                    if (_sectionTitles == null) UpdateSectionTitles();
                    return _sectionTitles;
                }
            }

            public BaseSectionTextProvider(IEnumerable<IGrouping> itemsSource, Func<string[]> sectionTitlesProvider)
            {
                _itemsSource = itemsSource;
                _sectionTitlesProvider = sectionTitlesProvider;
            }

            public void UpdateSectionIndexes()
            {
                if (_itemsSource == default) return;
                var groupings = _itemsSource.ToArray();
                _sectionIndexes = new int[groupings.Length];
                var index = 0;
                var offset = 0;
                foreach (var group in groupings)
                {
                    // Count() enumerates each group to add its size to the running total.
                    offset += group.Count();
                    _sectionIndexes[index++] = offset;
                }
            }

            public void UpdateSectionTitles()
            {
                _sectionTitles = _sectionTitlesProvider();
            }
        }

        private class SectionIndexer : BaseSectionTextProvider, ISectionIndexer
        {
            public SectionIndexer(IEnumerable<IGrouping> itemsSource, Func<string[]> sectionTitlesProvider)
                : base(itemsSource, sectionTitlesProvider)
            {
            }

            public int GetPositionForSection(int sectionIndex)
            {
                // Section 0 starts at position 0, and section k starts where section k-1 ended.
                // With [3, 5, 9], section 1 gives 3 and section 2 gives 5. Section 3 fails the
                // length check and gives 0.
                if (sectionIndex == 0) return 0;
                var sectionIndexes = SectionIndexes;
                return sectionIndexes.Length > sectionIndex ? sectionIndexes[sectionIndex - 1] : 0;
            }

            public int GetSectionForPosition(int position)
            {
                var sectionIndexes = SectionIndexes;
                if (sectionIndexes == null) return 0;
                // Scans from the last offset down to find the first section whose end lies before
                // the position. With [3, 5, 9], position 4 stops at i=0 (2 < 4) and gives section
                // 1, and position 5 stops at i=1 (4 < 5) and gives section 2.
                for (var i = sectionIndexes.Length - 1; i >= 0; i--)
                {
                    if (sectionIndexes[i] - 1 < position) return i + 1;
                }
                return 0;
            }

            public Java.Lang.Object[] GetSections()
            {
                // The cached titles are wrapped as Java strings for the Android indexer.
                return SectionTitles.Select(t => new Java.Lang.String(t)).ToArray();
            }
        }

        private class PopupTextProvider : BaseSectionTextProvider, IPopupTextProvider
        {
            public PopupTextProvider(IEnumerable<IGrouping> itemsSource, Func<string[]> sectionTitlesProvider)
                : base(itemsSource, sectionTitlesProvider)
            {
            }

            public ICharSequence GetPopupTextFormatted(Android.Views.View p0, int position) => new Java.Lang.String(GetPopupText(position));

            private string GetPopupText(int position)
            {
                int titleIndex = 0;
                var sectionIndexes = SectionIndexes;
                if (sectionIndexes == default || !sectionIndexes.Any()) return string.Empty;
                // This uses the same backward scan as GetSectionForPosition, so position 4 with
                // offsets [3, 5, 9] selects title 1.
                for (var i = sectionIndexes.Length - 1; i >= 0; i--)
                {
                    if (sectionIndexes[i] - 1 < position)
                    {
                        titleIndex = i + 1;
                        break;
                    }
                }
                var titles = SectionTitles;
                // An index past the title array is clamped to the last title.
                if (titleIndex >= titles.Length) return titles.Last();
                return SectionTitles[titleIndex];
            }
        }
    }
}
