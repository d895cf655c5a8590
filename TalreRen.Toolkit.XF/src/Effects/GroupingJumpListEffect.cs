/*
 * A routing effect carrying a GroupShortNameBinding for a ListView or CollectionView. OnAttached
 * accepts those two element types and throws for any other, including a null element.
 */
using System;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class GroupingJumpListEffect : RoutingEffect
    {
        public GroupingJumpListEffect() : base("TalreRen.Toolkit.XF.Effects.GroupingJumpListEffect")
        {
        }

        public BindingBase GroupShortNameBinding { get; set; }
    
        protected override void OnAttached()
        {
            if (Element is ListView)
            {
                return;
            
            } else if (Element is CollectionView)
            {
                return;
            }
        
            throw new Exception($"{nameof(GroupingJumpListEffect)} is not compatible with {Element?.GetType().Name}");
        }
    }
}
