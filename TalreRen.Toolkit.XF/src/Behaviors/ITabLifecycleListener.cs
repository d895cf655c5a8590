namespace TalreRen.Toolkit.XF.Behaviors
{
    /// <summary>
    /// Told when a tab item is added to or removed from a tab view.
    /// </summary>
    public interface ITabLifecycleListener<in TTabView, in TTabItem>
    {
        void OnItemAdded(TTabView tabView, TTabItem tabItem);

        void OnItemRemoved(TTabView tabView, TTabItem tabItem);
    }
}
