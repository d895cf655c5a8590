/*
 * Supplies BaseTabViewBindableLayoutBehavior's tab operations for TabView: adding goes through
 * AddTab, while clearing and listing go through ItemsSource.
 */
using System.Collections.Generic;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public class TabViewBindableLayoutBehavior : BaseTabViewBindableLayoutBehavior<TabView, TabItem>
    {
        protected override void AddTabItem(TabItem tabItem)
        {
            // The item's binding context is saved and put back, so it keeps its own context
            // whatever AddTab sets.
            var currentBindingContext = tabItem.BindingContext;
            View.AddTab(tabItem);

            tabItem.BindingContext = currentBindingContext;
        }

        protected override void ClearTabItems()
        {
            View.ItemsSource.Clear();
        }

        protected override IEnumerable<TabItem> GetTabItems() => View.ItemsSource;
    }
}
