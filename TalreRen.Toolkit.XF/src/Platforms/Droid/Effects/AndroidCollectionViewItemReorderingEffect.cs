/*
 * An Android platform effect that lets the user drag CollectionView rows to new positions. On
 * attach it wraps the native RecyclerView in an ItemTouchHelper driven by a
 * RecyclerViewReorderController, giving that controller this object as its
 * IReorderableRecyclerViewDelegate. Each delegate call is passed on to the delegate held by the
 * CollectionViewItemReorderingEffect on the same element. On detach the helper is unhooked.
 */
using System.Linq;
using AndroidX.RecyclerView.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Resource = Android.Resource;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;
using DividerItemDecoration = AndroidX.RecyclerView.Widget.DividerItemDecoration;
using Android.Content;
using Android.Views;
using Android.Graphics;
using Xamarin.Forms.Platform.Android;
using TalreRen.Toolkit.XF.Effects;
using System.ComponentModel;
using AndroidX.Core.Widget;
using TalreRen.Toolkit.XF.Platforms.Droid.Views.RecyclerView;
using TalreRen.Toolkit.XF.Platforms.Droid.Views;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    /// <summary>
    /// Keeps all members from the linker, because the effect is created by reflection through its
    /// ExportEffect registration.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AndroidCollectionViewItemReorderingEffect : PlatformEffect, IReorderableRecyclerViewDelegate
    {
        /// <summary>
        /// Depending on the renderer, the native view may be the Control or the Container, so both
        /// are tried; the result is null when neither is a RecyclerView, and OnAttached then does
        /// nothing.
        /// </summary>
        private RecyclerView RecyclerView => Control as RecyclerView ?? Container as RecyclerView;

        private ItemTouchHelper _touchHelper;

        private CollectionViewItemReorderingEffect Effect
        {
            // Looked up again on every call; these calls expect the element to still carry that
            // effect with its delegate set.
            get => Element.Effects.FirstOrDefault(e => e is CollectionViewItemReorderingEffect) as CollectionViewItemReorderingEffect;
        }

        public bool CanMoveItem(int position)
        {
            return this.Effect.CollectionViewItemReorderingEffectDelegate.CanMoveItem(position);
        }

        public bool CanMoveItemToPosition(int sourcePosition, int destinationPosition)
        {
            return this.Effect.CollectionViewItemReorderingEffectDelegate.CanMoveItemToPosition(sourcePosition, destinationPosition);
        }

        /// <summary>
        /// ItemsSource is set to null while the delegate moves the item, so the list does not react
        /// to the move half-done, then it is put back and rebuilt.
        /// </summary>
        public void OnItemMoved(int sourcePosition, int destinationPosition)
        {
            if(Element is Xamarin.Forms.CollectionView collectionView)
            {
                var originalItemsSource = collectionView.ItemsSource;
                collectionView.ItemsSource = null;
                this.Effect.CollectionViewItemReorderingEffectDelegate.OnMoved(sourcePosition, destinationPosition);
                collectionView.ItemsSource = originalItemsSource;

                // A negative destination means no target row, so no scroll.
                if(destinationPosition >= 0)
                {
                    // Keeps the moved row in view after the rebuild, centred and without
                    // animation; -1 is the group index, meaning no group.
                    collectionView.ScrollTo(destinationPosition, -1, ScrollToPosition.Center, false);
                }
            }
            else
            {
                // Other elements get only the move, with no ItemsSource swap and no scroll.
                this.Effect.CollectionViewItemReorderingEffectDelegate.OnMoved(sourcePosition, destinationPosition);
            }
        }

        protected override void OnAttached()
        {
            if(RecyclerView != null)
            {
                var touchCallback = new RecyclerViewReorderController(this);
                _touchHelper = new ItemTouchHelper(touchCallback);
                _touchHelper.AttachToRecyclerView(RecyclerView);

                // The item animator can be null, for example when animations are turned off, so it
                // is checked before use.
                var animator = RecyclerView.GetItemAnimator();
                if(animator != null)
                {
                    // A zero change duration stops rows from flashing when they are rebound after
                    // a move.
                    animator.ChangeDuration = 0;
                }                
            }
        }

        protected override void OnDetached()
        {
            // Attaching to null unhooks the helper from the RecyclerView; the animator's
            // ChangeDuration stays at 0.
            _touchHelper?.AttachToRecyclerView(null);
            _touchHelper = null;

        }
    }
}
