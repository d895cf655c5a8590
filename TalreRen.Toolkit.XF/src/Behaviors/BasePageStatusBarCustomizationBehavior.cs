using System;
using System.Runtime.CompilerServices;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    /// <summary>
    /// A base class for customizing the status bar in a <see cref="IPage"/>.
    /// </summary>
    public abstract class BasePageStatusBarCustomizationBehavior<TPage> : BaseStatusBarCustomizationBehavior<TPage> where TPage : Page
    {
        /// <summary>
        /// Indicates the status bar update mode.
        /// </summary>
        public enum UpdateMode
        {
            /// <summary>
            /// Apply the current customization (will ignore setting defined and use values from the behavior).
            /// </summary>
            ApplyCurrentCustomization,

            /// <summary>
            /// Restore the customization if needed (will only apply values for properties marked as to be restored).
            /// </summary>
            RestoreIfNeeded,
        }

        /// <summary>
        /// Called when updating the status bar.
        /// </summary>
        /// <param name="mode">The update mode.</param>
        protected abstract void UpdateStatusBar(UpdateMode mode);

        /// <inheritdoc />
        protected override void OnAttachedTo(TPage view)
        {
            base.OnAttachedTo(view);

            // The constraint is TPage : Page, but the appeared/disappeared logic needs
            // IPage.IsDisplayed, so pages without it are rejected at attach time.
            if (!(view is IPage))
            {
                throw new Exception("This behavior can only attach to an element implementing $IPage");
            }

            view.Appearing += Page_OnPageAppearing;
            view.Disappearing += Page_OnPageDisappearing;

            // On iOS the status bar is reapplied whenever the page size changes.
            if (Device.RuntimePlatform == Device.iOS)
            {
                view.SizeChanged += Page_SizeChanged;
            }

            // A page that is already on screen never raises Appearing again, so the customization
            // is applied right away.
            if (view is IPage page && page.IsDisplayed)
            {
                SetupPageAppeared();
            }
        }

        /// <inheritdoc />
        protected override void OnDetachingFrom(TPage view)
        {
            base.OnDetachingFrom(view);

            if (!(view is IPage))
            {
                throw new Exception("This behavior can only attach to an element implementing $IPage");
            }

            view.Appearing -= Page_OnPageAppearing;
            view.Disappearing -= Page_OnPageDisappearing;

            if (Device.RuntimePlatform == Device.iOS)
            {
                view.SizeChanged -= Page_SizeChanged;
            }

            // Detaching from a displayed page restores the previous status bar, because its
            // Disappearing event will no longer reach this behavior.
            if (view is IPage page && page.IsDisplayed)
            {
                SetupPageDisappeared();
            }
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Bindable property changes can arrive before attachment; they take effect on the next
            // appearance instead.
            if (!IsAttached)
            {
                return;
            }

            if (!(View is IPage))
            {
                throw new Exception("This behavior can only attach to an element implementing $IPage");
            }

            if (View is IPage page && page.IsDisplayed)
            {
                // If we can directly notice style changes, apply them immediately if the page is displayed; if not, they will apply when appearing
                SetupPageAppeared();
            }
        }

        /// <summary>
        /// Applies the actions that are done when a page appears.
        /// </summary>
        protected void SetupPageAppeared()
        {
            // Appearing can fire before IsDisplayed is set; the update is skipped in that case.
            if (!(View is IPage page) || !page.IsDisplayed)
            {
                return;
            }

            // Assure a dispatcher will pick up our status bar update request
            Device.BeginInvokeOnMainThread(
            () => UpdateStatusBar(UpdateMode.ApplyCurrentCustomization)
                );
        }

        /// <summary>
        /// Applies the actions that are done when a page disappears.
        /// </summary>
        protected void SetupPageDisappeared()
        {
            // Assure a dispatcher will pick up our status bar update request
            Device.BeginInvokeOnMainThread(
            () => UpdateStatusBar(UpdateMode.RestoreIfNeeded)
                );
        }

        /// <summary>
        /// Called when the page for which this behavior is attached appears.
        /// </summary>
        /// <param name="sender">The behavior's page.</param>
        /// <param name="e">Event arguments.</param>
        protected virtual void Page_OnPageAppearing(object sender, EventArgs e)
        {
            SetupPageAppeared();
        }

        /// <summary>
        /// Called when the page for which this behavior is attached disappears.
        /// </summary>
        /// <param name="sender">The behavior's page.</param>
        /// <param name="e">Event arguments.</param>
        protected virtual void Page_OnPageDisappearing(object sender, EventArgs e)
        {
            SetupPageDisappeared();
        }

        /// <summary>
        /// Called when the page size changed.
        /// </summary>
        /// <param name="sender">The behavior's page.</param>
        /// <param name="e">Event arguments.</param>
        private void Page_SizeChanged(object sender, EventArgs e)
        {
            SetupPageAppeared();
        }
    }
}
