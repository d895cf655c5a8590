using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Toolkit.XF.Effects;

namespace TalreRen.Toolkit.XF.Controls
{
	[ContentProperty(nameof(SheetContentView))]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BottomSheetView : ContentView
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BottomSheetView"/> class.
		/// </summary>
		public BottomSheetView()
		{
			// InitializeComponent must run first so that Content and SheetContentView exist when
			// the pan recognizer is attached to them.
			InitializeComponent();
			UpdatePanGestureRecognizer();
		}

		/// <summary>
		/// Gets or sets the corner radius of the sheet card.
		/// </summary>
		public float TopCornerRadius
        {
			get { return (float)GetValue(TopCornerRadiusProperty); }
			set { SetValue(TopCornerRadiusProperty, value); }
		}
		public static readonly BindableProperty TopCornerRadiusProperty =
			BindableProperty.Create(nameof(TopCornerRadius), typeof(float), typeof(BottomSheetView));



		/// <summary>
		/// Gets or sets the shadow color of the sheet card.
		/// </summary>
		public Color ShadowColor
		{
			get { return (Color)GetValue(ShadowColorProperty); }
			set { SetValue(ShadowColorProperty, value); }
		}
		public static readonly BindableProperty ShadowColorProperty =
			BindableProperty.Create(nameof(ShadowColor), typeof(Color), typeof(BottomSheetView), Color.Default);

		/// <summary>
		/// Gets or sets the opacity of the shadow color.
		/// </summary>
		public double ShadowOpacity
		{
			get { return (double)GetValue(ShadowOpacityProperty); }
			set { SetValue(ShadowOpacityProperty, value); }
		}
		public static readonly BindableProperty ShadowOpacityProperty =
			BindableProperty.Create(nameof(ShadowOpacity), typeof(double), typeof(BottomSheetView), 0.0);

		/// <summary>
		/// Gets or sets the shadow radius of the sheet card, use -1 to disable the use of a shadow.
		/// </summary>
		public double ShadowRadius
		{
			get { return (double)GetValue(ShadowRadiusProperty); }
			set { SetValue(ShadowRadiusProperty, value); }
		}
		/// <summary>
		/// The -1 default is the value that turns the shadow off.
		/// </summary>
		public static readonly BindableProperty ShadowRadiusProperty =
			BindableProperty.Create(nameof(ShadowRadius), typeof(double), typeof(BottomSheetView), -1.0);

		/// <summary>
		/// Gets or sets the shadow offset of the sheet card on the X axis.
		/// </summary>
		public double ShadowOffsetX
		{
			get { return (double)GetValue(ShadowOffsetXProperty); }
			set { SetValue(ShadowOffsetXProperty, value); }
		}
		public static readonly BindableProperty ShadowOffsetXProperty =
			BindableProperty.Create(nameof(ShadowOffsetX), typeof(double), typeof(BottomSheetView), 0.0);

		/// <summary>
		/// Gets or sets the shadow offset of the sheet card on the Y axis.
		/// </summary>
		public double ShadowOffsetY
		{
			get { return (double)GetValue(ShadowOffsetYProperty); }
			set { SetValue(ShadowOffsetYProperty, value); }
		}
		public static readonly BindableProperty ShadowOffsetYProperty =
			BindableProperty.Create(nameof(ShadowOffsetY), typeof(double), typeof(BottomSheetView), 0.0);

		/// <summary>
		/// Gets or sets the background color of the sheet card.
		/// </summary>
		public Color SheetBackgroundColor
		{
			get { return (Color)GetValue(SheetBackgroundColorProperty); }
			set { SetValue(SheetBackgroundColorProperty, value); }
		}
		public static readonly BindableProperty SheetBackgroundColorProperty =
			BindableProperty.Create(nameof(SheetBackgroundColor), typeof(Color), typeof(BottomSheetView), null);

		/// <summary>
		/// Gets or sets the background color of the handle view.
		/// </summary>
		public Color HandleBackgroundColor
		{
			get { return (Color)GetValue(HandleBackgroundColorProperty); }
			set { SetValue(HandleBackgroundColorProperty, value); }
		}
		public static readonly BindableProperty HandleBackgroundColorProperty =
			BindableProperty.Create(nameof(HandleBackgroundColor), typeof(Color), typeof(BottomSheetView), null, defaultValueCreator: _ => new Color(0.8196078431372549, 0.8392156862745098, 0.8588235294117647));

		/// <summary>
		/// Gets or sets a value determining if the sheet can be dragged by the user.
		/// </summary>
		public bool IsDraggable
		{
			get { return (bool)GetValue(IsDraggableProperty); }
			set { SetValue(IsDraggableProperty, value); }
		}
		public static readonly BindableProperty IsDraggableProperty =
			BindableProperty.Create(nameof(IsDraggable), typeof(bool), typeof(BottomSheetView), true);

		/// <summary>
		/// Gets or sets a value determining if a drag gesture from the content view should be rejected.
		/// </summary>
		/// <remarks> 
		/// This property allows to defer dragging gestures to inner views such as scroll views so that the BottomSheetView does not interfere.
		/// </remarks>
		public bool RejectDragGestureFromContentView
		{
			get { return (bool)GetValue(RejectDragGestureFromContentViewProperty); }
			set { SetValue(RejectDragGestureFromContentViewProperty, value); }
		}
		public static readonly BindableProperty RejectDragGestureFromContentViewProperty =
			BindableProperty.Create(nameof(RejectDragGestureFromContentView), typeof(bool), typeof(BottomSheetView), false);

		/// <summary>
		/// Gets or sets a value that defines the way the sheet height can be calculated.
		/// </summary>
		public DraggableHeightCalculationStrategy DraggableHeightCalculationStrategy
		{
			get { return (DraggableHeightCalculationStrategy)GetValue(DraggableHeightCalculationStrategyProperty); }
			set { SetValue(DraggableHeightCalculationStrategyProperty, value); }
		}
		public static readonly BindableProperty DraggableHeightCalculationStrategyProperty =
			BindableProperty.Create(nameof(DraggableHeightCalculationStrategy), typeof(DraggableHeightCalculationStrategy), typeof(BottomSheetView), DraggableHeightCalculationStrategy.LockState);

		/// <summary>
		/// Gets or sets a value in pixels defining the maximum translation of the BottomSheetView.
		/// </summary>
		public double StaticDraggableHeight
		{
			get { return (double)GetValue(StaticDraggableHeightProperty); }
			set { SetValue(StaticDraggableHeightProperty, value); }
		}
		public static readonly BindableProperty StaticDraggableHeightProperty =
			BindableProperty.Create(nameof(StaticDraggableHeight), typeof(double), typeof(BottomSheetView), -1.0);

		/// <summary>
		/// Gets or sets a value determining if an handle should display on top of the sheet.
		/// </summary>
		public bool ShowHandle
		{
			get { return (bool)GetValue(ShowHandleProperty); }
			set { SetValue(ShowHandleProperty, value); }
		}
		public static readonly BindableProperty ShowHandleProperty =
			BindableProperty.Create(nameof(ShowHandle), typeof(bool), typeof(BottomSheetView), true);

		/// <summary>
		/// Gets or sets a view to display at the top of the sheet, the header view is always visible.
		/// </summary>
		public View HeaderView
		{
			get { return (View)GetValue(HeaderViewProperty); }
			set { SetValue(HeaderViewProperty, value); }
		}
		public static readonly BindableProperty HeaderViewProperty =
			BindableProperty.Create(nameof(HeaderView), typeof(View), typeof(BottomSheetView), null, propertyChanged: OnBottomSheetHeaderChanged);

		/// <summary>
		/// Gets or sets a view to display below the header view when the Sheet is displayed, the displayed content is always clipped depending on the visible sheet area.
		/// </summary>
		public View SheetContentView
		{
			get { return (View)GetValue(SheetContentViewProperty); }
			set { SetValue(SheetContentViewProperty, value); }
		}
		public static readonly BindableProperty SheetContentViewProperty =
			BindableProperty.Create(nameof(SheetContentView), typeof(View), typeof(BottomSheetView), null, propertyChanged: OnSheetContentChanged);

		/// <summary>
		/// Gets or sets the lock states at wich the sheet can be locked when dragging.
		/// </summary>
		public double[] LockStates
		{
			get { return (double[])GetValue(LockStatesProperty); }
			set { SetValue(LockStatesProperty, value); }
		}
		public static readonly BindableProperty LockStatesProperty =
			BindableProperty.Create(nameof(LockStates), typeof(double[]), typeof(BottomSheetView), new double[] { 0, 0.75 });

		/// <summary>
		/// The expanded state of the sheet, bind to the property if you want to change the expand state on your own.
		/// </summary>
		public bool IsExpanded
		{
			get { return (bool)GetValue(IsExpandedProperty); }
			set { SetValue(IsExpandedProperty, value); }
		}
		/// <summary>
		/// TwoWay binding lets outside code open or close the sheet, and also receive the state the
		/// user reached by dragging.
		/// </summary>
		public static readonly BindableProperty IsExpandedProperty =
			BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(BottomSheetView), false, propertyChanged: OnIsExpandedPropertyChanged, defaultBindingMode: BindingMode.TwoWay);

		void OnPanChanged(object sender, PanUpdatedEventArgs e)
		{
			// When RejectDragGestureFromContentView is set, pans that come from the content view
			// are ignored so that inner scroll views get the gesture.
			if (RejectDragGestureFromContentView && sender == SheetContentView)
			{
				return;
			}

			switch (e.StatusType)
			{
				case GestureStatus.Running:

					_isDragging = true;

					// On Android the drag total is added to the current translation. On other
					// platforms it is added to the translation recorded when the gesture started.
					var ti = (Device.RuntimePlatform == Device.Android ? FloatingContainerView.TranslationY : _translationYStart) + e.TotalY;

					// Negative translation moves the sheet up. The value is clamped to the range
					// from -DraggableHeight to 0. For example, with a height of 400, a ti of -450
					// becomes -400 and a ti of 30 becomes 0.
					double tY = Math.Max(Math.Min(0, ti), -Math.Abs(DraggableHeight));

					FloatingContainerView.TranslationY = tY;

					// This clamps ti only at 0, so the percentage can go past the top lock
					// state. The check after the switch caps it.
					ExpandedPercentage = GetPropertionDistance(Math.Min(0, ti));
					break;

				case GestureStatus.Completed:

					var willGetToTranslationY = GetClosestLockState(e.TotalY + FloatingContainerView.TranslationY);

					// Math.Min(0, -1000) is always -1000, so the target translation is never above
					// -1000. For example, a coordinate of 1200 gives -1000 and a coordinate of 300
					// gives -300.
					var minTY = Math.Max(Math.Min(0, -1000), -Math.Abs(GetProportionCoordinate(willGetToTranslationY)));

					if (DetectSwipeUp(e))
						FloatingContainerView.TranslateTo(FloatingContainerView.TranslationX, minTY, 250, Easing.SpringIn);
					else
						FloatingContainerView.TranslateTo(FloatingContainerView.TranslationX, minTY, 250, Easing.SpringOut);

					// _isDragging is still true here, so OnExpandedPercentageChanged does not
					// start a second animation on top of the one above.
					ExpandedPercentage = GetClosestLockState(e.TotalY + FloatingContainerView.TranslationY);

					// This is cleared only after ExpandedPercentage is set. Moving it earlier lets
					// the change handler animate as well.
					_isDragging = false;
					break;

				case GestureStatus.Started:

					_translationYStart = FloatingContainerView.TranslationY;
					break;
			}

			// The Static strategy is capped at 1. The LockState strategy is capped at the last
			// lock state, which assumes LockStates is ordered with its largest value last.
			var heightProportion = DraggableHeightCalculationStrategy == DraggableHeightCalculationStrategy.Static ? 1 : LockStates.Last();

			if (ExpandedPercentage > heightProportion)
				ExpandedPercentage = heightProportion;

			// Any percentage above 0 counts as expanded. Because _isDragging may still be true,
			// setting this does not call Open or Close.
			IsExpanded = ExpandedPercentage > 0;
		}

		void UpdatePanGestureRecognizer()
		{
			// There is nothing to detach when dragging is off and no recognizer was ever created.
			if (!IsDraggable && _panGestureRecognizer == null)
			{
				return;
			}

			if (!IsDraggable)
			{
				if (FloatingContainerView?.GestureRecognizers.Contains(_panGestureRecognizer) == true)
				{
					FloatingContainerView.GestureRecognizers.Remove(_panGestureRecognizer);
				}

				if (SheetContentView?.GestureRecognizers.Contains(_panGestureRecognizer) == true)
				{
					SheetContentView.GestureRecognizers.Remove(_panGestureRecognizer);
				}

				// The handler is unsubscribed before the reference is dropped, so a recognizer
				// that stays attached elsewhere can no longer move the sheet.
				_panGestureRecognizer.PanUpdated -= OnPanChanged;
				_panGestureRecognizer = null;
			}
			else
			{
				// One recognizer instance is shared by the container and the content view. It is
				// created only once.
				if (_panGestureRecognizer == null)
				{
					_panGestureRecognizer = new PanGestureRecognizer();
					_panGestureRecognizer.PanUpdated += OnPanChanged;
				}

				// With the null-conditional, "== false" is true only when the view exists and the
				// recognizer is not yet attached. This prevents adding it twice.
				if (FloatingContainerView?.GestureRecognizers.Contains(_panGestureRecognizer) == false)
				{
					FloatingContainerView.GestureRecognizers.Add(_panGestureRecognizer);
				}

				if (SheetContentView?.GestureRecognizers.Contains(_panGestureRecognizer) == false)
				{
					SheetContentView.GestureRecognizers.Add(_panGestureRecognizer);
				}
			}
		}

        bool DetectSwipeUp(PanUpdatedEventArgs e)
        {
            // Negative TotalY means the finger moved up.
            return e.TotalY < 0;
        }

		double GetClosestLockState(double translationY)
		{
			double translationYProportion = GetPropertionDistance(translationY);

			// This is a starting value. Any lock state closer than 10000 in proportion replaces
			// it, and index 0 is used otherwise.
			double xDifference = 10000;

			int closestIndex = 0;

			// With the Static strategy the sheet snaps only to closed (0) or fully open (1).
			double[] lockStates = DraggableHeightCalculationStrategy == DraggableHeightCalculationStrategy.LockState ? LockStates : new double[] { 0, 1 }; //static height strategy only has 2 lock states.

			for (int i = 0; i < lockStates.Length; i++)
			{
				var xDiff = Math.Abs(lockStates[i] - translationYProportion);
				// The strict less-than means that on a tie the earlier lock state wins.
				if (xDiff < xDifference)
				{
					xDifference = xDiff;
					closestIndex = i;
				}
			}

			return lockStates[closestIndex];
		}

		double GetPropertionDistance(double translationY)
		{
			// The result is a fraction of the draggable height. For example, a translation of -300
			// over a height of 400 gives 0.75. A DraggableHeight of 0 makes this division give
			// Infinity or NaN.
			return Math.Abs(translationY) / DraggableHeight;
		}

		double GetProportionCoordinate(double proportion)
		{
			if (DraggableHeightCalculationStrategy == DraggableHeightCalculationStrategy.LockState)
			{
				// The last lock state maps to the full draggable height instead of proportion
				// times height. With LockStates {0, 0.75} and a height of 400, 0.75 gives 400 and
				// 0.5 gives 200.
				if (proportion == LockStates?.Last())
				{
					return DraggableHeight;
				}
			}
			
			return proportion * DraggableHeight;
		}

		static void OnBottomSheetHeaderChanged(BindableObject bindable, object oldValue, object newValue)
		{
			// The container can be null while the XAML is still loading, so the content is
			// assigned only after it exists.
			if (bindable is BottomSheetView sheet && sheet.HeaderContainer != null)
			{
				sheet.HeaderContainer.Content = newValue as View;
			}
		}

		static void OnSheetContentChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is BottomSheetView sheet && sheet.ContentContainer != null)
			{
				sheet.ContentContainer.Content = newValue as View;
			}
		}

		View FloatingContainerView
		{
			get
			{
				// When this view is marked headless it has no native view of its own, so its
				// Content is moved instead.
				if (!CompressedLayout.GetIsHeadless(this))
				{
					return this;
				}
				else
				{
					return this.Content;
				}
			}
		}

		static void OnIsExpandedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			// While the user drags, IsExpanded changes come from the gesture handler, which
			// already positions the sheet, so no Open or Close animation is started.
			if (bindable is BottomSheetView sheet && newValue is bool isExpanded && !sheet._isDragging)
			{
				if (isExpanded == false)
				{
					sheet.Close();
				}
				else
				{
					sheet.Open();
				}
			}
		}

		double _translationYStart;
		bool _isDragging = false;
		double _width;
		double _height;
		PanGestureRecognizer _panGestureRecognizer;

		double DraggableHeight
		{
			get
			{
				// StaticDraggableHeight defaults to -1. Callers take Math.Abs of this value, so a
				// negative height still gives a positive distance.
				if (DraggableHeightCalculationStrategy == DraggableHeightCalculationStrategy.Static)
				{
					return StaticDraggableHeight;
				}
				else
				{
					// This follows the measured height of the content area, so lock state
					// positions change whenever that area is laid out again.
					return ContentContainer.Height;
				}
			}
		}

		/// <summary>
		/// Closes the BottomSheetView.
		/// </summary>
		public void Close()
		{	
			// This requires at least one lock state. Index 0 is taken as the closed position.
			double translation = Math.Max(Math.Min(0, -1000), -Math.Abs(GetProportionCoordinate(LockStates[0])));

			FloatingContainerView.TranslateTo(FloatingContainerView.TranslationX, translation, 450, Device.RuntimePlatform == Device.Android ? Easing.SpringOut : null);

			// The percentage is set before IsExpanded, and both match the closed position that is
			// being animated to.
			ExpandedPercentage = 0;
			IsExpanded = false;
		}

		/// <summary>
		/// Open the BottomSheetView.
		/// </summary>
		public void Open()
		{
			var heightProportion = DraggableHeightCalculationStrategy == DraggableHeightCalculationStrategy.Static ? 1 : LockStates.Last();

			var translation = Math.Max(Math.Min(0, -1000), -Math.Abs(GetProportionCoordinate(heightProportion)));

			FloatingContainerView.TranslateTo(FloatingContainerView.TranslationX, translation, 150, Device.RuntimePlatform == Device.Android ? Easing.SpringIn : null);

			// The percentage comes from the target translation, not the current one. For example,
			// a target of -400 over a height of 400 gives 1.
			ExpandedPercentage = GetPropertionDistance(translation);
			IsExpanded = true;
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			// Any change in the allocated size resets the sheet to closed, because the lock state
			// positions depend on the measured height.
			if (width != _width || height != _height)
			{
				_width = width;
				_height = height;
				IsExpanded = false;
			}
		}

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			// Dragging support is rebuilt when IsDraggable changes, and also when the content view
			// is replaced, so that the new content gets the shared recognizer.
			if (propertyName == IsDraggableProperty.PropertyName)
			{
				UpdatePanGestureRecognizer();
			}
			else if(propertyName == SheetContentViewProperty.PropertyName)
            {
				UpdatePanGestureRecognizer();
			}
		}

		static void OnExpandedPercentageChanged(BindableObject bindable, object oldValue, object newValue)
		{
			// The sheet animates here only when the percentage changes outside a drag. During a
			// drag the pan handler moves the sheet directly.
			if (bindable is BottomSheetView sheet && newValue is double t && !sheet._isDragging)
			{
				var Y = Math.Max(Math.Min(0, -1000), -Math.Abs(sheet.GetProportionCoordinate(t)));
				// The sign of t only chooses the easing. The target Y uses its absolute value.
				if (t < 0)
				{
					sheet.FloatingContainerView.TranslateTo(sheet.TranslationX, Y, 250, Easing.SpringIn);
				}
            else
            {
					sheet.FloatingContainerView.TranslateTo(sheet.TranslationX, Y, 250, Easing.SpringOut);
				}
			}
		}

		/// <summary>
		/// Gets the current expanded state of the sheet, from 0 (closed) to LockState (fully opened).
		/// </summary>
		public double ExpandedPercentage
		{
			get { return (double)GetValue(ExpandedPercentageProperty); }
			private set { SetValue(ExpandedPercentageProperty, value); }
		}
		/// <summary>
		/// OneWayToSource lets bindings read the percentage while the setter stays private.
		/// </summary>
		public static readonly BindableProperty ExpandedPercentageProperty =
			BindableProperty.Create(nameof(ExpandedPercentage), typeof(double), typeof(BottomSheetView), 0.0, BindingMode.OneWayToSource, propertyChanged: OnExpandedPercentageChanged);
	}

	/// <summary>
	/// Calculation strategy for the maximum translation of the floating container.
	/// </summary>
	public enum DraggableHeightCalculationStrategy
	{
		/// <summary>
		/// The maximum translation is equivalent to the tallest lock state.
		/// </summary>
		LockState,

		/// <summary>
		/// The maximum translation is defined by the user explicitly.
		/// </summary>
		Static
	}

}
