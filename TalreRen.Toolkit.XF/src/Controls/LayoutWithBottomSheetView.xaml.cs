/*
 * Hosts a main content view and a BottomSheetView together inside the RelativeLayout named in the
 * XAML, keeping BottomSheetPeekHeight free at the bottom for the sheet's visible strip. Setting
 * LayoutContent copies the view into ContentContainer. Setting BottomSheetView takes the old sheet
 * out of the RelativeLayout and adds the new one, with its top at the parent height minus the peek
 * height. Changing the peek height re-applies the height of the content grid and the Y of the
 * sheet. Each handler returns without effect if an element it needs is null.
 */
using TalreRen.Toolkit.XF.Controls.Overlay;
using System;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Controls
{
    [ContentProperty(nameof(LayoutContent))]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LayoutWithBottomSheetView : ContentView
    {
        #region Properties

        public static readonly BindableProperty ShowOverlayWhenExpandedProperty
            = BindableProperty.Create(
                nameof(ShowOverlayWhenExpanded),
                typeof(bool),
                typeof(LayoutWithBottomSheetView),
                true,
                BindingMode.OneWay);

        public static readonly BindableProperty OverlayStyleProperty
            = BindableProperty.Create(
                nameof(OverlayStyle),
                typeof(Style),
                typeof(LayoutWithBottomSheetView),
                null,
                BindingMode.OneWay);

        /// <summary>
        /// Read only by OnOverlayTapped. It defaults to true, so a tap on the overlay closes the
        /// sheet unless this is turned off.
        /// </summary>
        public static readonly BindableProperty ClickOverlayToCloseProperty
            = BindableProperty.Create(
                nameof(ClickOverlayToClose),
                typeof(bool),
                typeof(LayoutWithBottomSheetView),
                true,
                BindingMode.OneWay);

        /// <summary>
        /// Because LayoutContent is the ContentProperty, XAML children of this control land here
        /// instead of replacing Content. The change callback forwards them into ContentContainer.
        /// </summary>
        public static readonly BindableProperty LayoutContentProperty
            = BindableProperty.Create(
                nameof(LayoutContent),
                typeof(View),
                typeof(LayoutWithBottomSheetView),
                null,
                BindingMode.OneWay,
                propertyChanged: OnLayoutContentChanged);

        public static readonly BindableProperty BottomSheetViewProperty
            = BindableProperty.Create(
                nameof(BottomSheetView),
                typeof(BottomSheetView),
                typeof(LayoutWithBottomSheetView),
                null,
                BindingMode.OneWay,
                propertyChanged: OnBottomSheetViewChanged);

        /// <summary>
        /// This has no propertyChanged callback. Its changes are picked up in OnPropertyChanged,
        /// which re-applies the layout constraints that depend on it.
        /// </summary>
        public static readonly BindableProperty BottomSheetPeekHeightProperty
            = BindableProperty.Create(
                nameof(BottomSheetPeekHeight),
                typeof(double),
                typeof(LayoutWithBottomSheetView),
                null,
                BindingMode.OneWay);

        #region Accessors

        public bool ShowOverlayWhenExpanded
        {
            get { return (bool)GetValue(ShowOverlayWhenExpandedProperty); }
            set { SetValue(ShowOverlayWhenExpandedProperty, value); }
        }

        public Style OverlayStyle
        {
            get { return (Style)GetValue(OverlayStyleProperty); }
            set { SetValue(OverlayStyleProperty, value); }
        }

        public bool ClickOverlayToClose
        {
            get { return (bool)GetValue(ClickOverlayToCloseProperty); }
            set { SetValue(ClickOverlayToCloseProperty, value); }
        }

        public View LayoutContent
        {
            get { return (View)GetValue(LayoutContentProperty); }
            set { SetValue(LayoutContentProperty, value); }
        }

        public BottomSheetView BottomSheetView
        {
            get { return (BottomSheetView)GetValue(BottomSheetViewProperty); }
            set { SetValue(BottomSheetViewProperty, value); }
        }

        public double BottomSheetPeekHeight
        {
            get { return (double)GetValue(BottomSheetPeekHeightProperty); }
            set { SetValue(BottomSheetPeekHeightProperty, value); }
        }

        #endregion
        #endregion

        #region Constructor

        public LayoutWithBottomSheetView()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        #region Overrides

        /// <summary>
        /// The base call comes first, so the normal change notification still happens before the
        /// peek-height constraints are rebuilt.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == BottomSheetPeekHeightProperty.PropertyName)
            {
                UpdateBottomSheetPeekHeight();
            }
        }

        #endregion

        /// <summary>
        /// The content grid and the sheet share one boundary. With a parent height of 800 and a
        /// peek of 120, the grid is 680 high and the sheet's top sits at Y 680, directly under the
        /// content. The constraints are lambdas that read BottomSheetPeekHeight each time layout
        /// runs. ForceLayout makes both views take the new values now rather than on a later layout
        /// pass.
        /// </summary>
        void UpdateBottomSheetPeekHeight()
        {
            // This covers a peek height that is set before a sheet is assigned. In that case the
            // sheet's Y comes later from OnBottomSheetViewChanged, which uses the same
            // parent-height-minus-peek formula. The grid's height constraint stays unchanged until
            // the peek height changes again.
            if (GridContentContainer == null || BottomSheetView == null || RelativeLayout == null)
            {
                return;
            }

            var gridContentContainer = GridContentContainer;

            RelativeLayout.SetHeightConstraint(
                        gridContentContainer,
                        Constraint.RelativeToParent((relativeLayoutParent)
                            => relativeLayoutParent.Height - BottomSheetPeekHeight));

            var bottomSheetView = BottomSheetView;

            RelativeLayout.SetYConstraint(
                        bottomSheetView,
                        Constraint.RelativeToParent((relativeLayoutParent)
                            => relativeLayoutParent.Height - BottomSheetPeekHeight));

            gridContentContainer.ForceLayout();
            bottomSheetView.ForceLayout();
        }

        #region Event Handler

        /// <summary>
        /// When ClickOverlayToClose is false, or no sheet is set, the tap does nothing.
        /// </summary>
        void OnOverlayTapped(object sender, EventArgs eventArgs)
        {
            if (ClickOverlayToClose && BottomSheetView != null)
            {
                BottomSheetView.Close();
            }
        }

        static void OnLayoutContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // When the content changes, place it into the content container.
            if (bindable is LayoutWithBottomSheetView container && container.ContentContainer != null)
            {
                // Assigning null here empties the container when LayoutContent is cleared.
                container.ContentContainer.Content = newValue as View;
            }
        }

        // When the BottomSheetView changes, we need to add it as a child to the relative layout
        static void OnBottomSheetViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var container = bindable as LayoutWithBottomSheetView;
            var relativeLayoutContainer = container.RelativeLayout;
            // Without the layout there is nowhere to add or remove the sheet, so the change is
            // ignored.
            if (relativeLayoutContainer == null)
            {
                return;
            }

            // If the old value was a view, we should remove it from the relative layout
            if (oldValue is View oldBottomSheet && relativeLayoutContainer.Children.Contains(oldBottomSheet))
            {
                // The Contains check means only a sheet this layout actually holds is removed.
                relativeLayoutContainer.Children.Remove(oldBottomSheet);
            }

            if (newValue is BottomSheetView newBottomSheet)
            {
                // Under any strategy other than LockState, this stays null, so the RelativeLayout
                // does not constrain the sheet's height.
                Constraint heightConstraint = null;

                // When the height follows the lock states, the height is constrained to the highest lock state
                if (newBottomSheet.DraggableHeightCalculationStrategy == DraggableHeightCalculationStrategy.LockState)
                {
                    // The last lock state is used as a fraction of the parent's height. For
                    // example, with LockStates {0.3, 0.6, 0.9} and a parent height of 800, the
                    // height is 720. When LockStates is null, the fallback of 1 gives the full
                    // parent height.
                    heightConstraint = Constraint.RelativeToParent((relativeLayoutParent)
                        => relativeLayoutParent.Height * (newBottomSheet.LockStates?[newBottomSheet.LockStates.Length - 1] ?? 1d));
                }

                // In order to position the BottomSheetView without it overflowing the screen, we need to bind it's Y coordinate
                relativeLayoutContainer.Children.Add(newBottomSheet,
                        xConstraint: null,
                        yConstraint: Constraint.RelativeToParent((relativeLayoutParent)
                            => relativeLayoutParent.Height - container.BottomSheetPeekHeight),
                        widthConstraint: Constraint.RelativeToParent((relativeLayoutParent)
                            => relativeLayoutParent.Width),
                        heightConstraint: heightConstraint);
            }
        }

        #endregion
        #endregion
    }
}
