/*
 * Sets the host view's WidthRequest and/or HeightRequest to another view's laid-out size plus that
 * view's margin, and keeps them updated. It listens to PropertyChanged on ViewToConsider and
 * recomputes when Width, Height or IsVisible changes. When ViewToConsider is rebound, the handler
 * is removed from the old view in OnPropertyChanging and added to the new one in
 * OnPropertyChanged.
 */
using System;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
	public class SetSizeRequestWithMarginBasedOnViewSizeBehavior : BaseBehavior<View>
	{
		/// <summary>
		/// Flags, so Width | Height (value 3) copies both dimensions.
		/// </summary>
		[Flags]
		public enum SizeType
		{
			Width = 1,
			Height = 2
		}

		public static readonly BindableProperty SizeProperty = BindableProperty.Create(
			propertyName: nameof(Size),
			returnType: typeof(SizeType),
			declaringType: typeof(SetSizeRequestWithMarginBasedOnViewSizeBehavior),
			defaultValue: SizeType.Height);

		public static readonly BindableProperty ViewToConsiderProperty = BindableProperty.Create(
			propertyName: nameof(ViewToConsider),
			returnType: typeof(View),
			declaringType: typeof(SetSizeRequestWithMarginBasedOnViewSizeBehavior));

		/// <summary>
		/// When true, a hidden ViewToConsider yields 0 instead of its last measured size.
		/// </summary>
		public static readonly BindableProperty ConsiderInvisibleViewAsZeroProperty = BindableProperty.Create(
			propertyName: nameof(ConsiderInvisibleViewAsZero),
			returnType: typeof(bool),
			declaringType: typeof(SetSizeRequestWithMarginBasedOnViewSizeBehavior),
			defaultValue: true);

		public SizeType Size
		{
			get => (SizeType)GetValue(SizeProperty);
			set => SetValue(SizeProperty, value);
		}

		public View ViewToConsider
		{
			get => (View)GetValue(ViewToConsiderProperty);
			set => SetValue(ViewToConsiderProperty, value);
		}

		public bool ConsiderInvisibleViewAsZero
		{
			get => (bool)GetValue(ConsiderInvisibleViewAsZeroProperty);
			set => SetValue(ConsiderInvisibleViewAsZeroProperty, value);
		}

		protected override void OnAttachedTo(View view)
		{
			base.OnAttachedTo(view);

			if (ViewToConsider is not null)
			{
				// Removing the handler before adding it avoids a second subscription if binding
				// ViewToConsider already hooked it.
				ViewToConsider.PropertyChanged -= OnPropertyChanged;
				ViewToConsider.PropertyChanged += OnPropertyChanged;
			}

			UpdateSize();
		}

		protected override void OnDetachingFrom(View view)
		{
			base.OnDetachingFrom(view);

			if (ViewToConsider is not null)
			{
				ViewToConsider.PropertyChanged -= OnPropertyChanged;
			}
		}

		/// <summary>
		/// Runs before the new value is stored, so ViewToConsider still returns the old view here.
		/// </summary>
		protected override void OnPropertyChanging(string? propertyName = null)
		{
			base.OnPropertyChanging(propertyName);

			if (propertyName == ViewToConsiderProperty.PropertyName && ViewToConsider is not null)
			{
				ViewToConsider.PropertyChanged -= OnPropertyChanged;
			}
		}

		protected override void OnPropertyChanged(string? propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (propertyName == SizeProperty.PropertyName)
			{
				UpdateSize();
			}
			else if (propertyName == ViewToConsiderProperty.PropertyName)
			{
				if (ViewToConsider is not null)
				{
					ViewToConsider.PropertyChanged += OnPropertyChanged;
				}
				// UpdateSize returns early while View or ViewToConsider is null.
				UpdateSize();
			}	
		}

		void OnPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs eventArgs)
		{
			var propertyName = eventArgs.PropertyName;

			if (propertyName == VisualElement.HeightProperty.PropertyName ||
				propertyName == VisualElement.WidthProperty.PropertyName ||
				propertyName == VisualElement.IsVisibleProperty.PropertyName)
			{
				UpdateSize();
			}
		}

		void UpdateSize()
		{
			// If either view is null, nothing is updated.
			if (View is null || ViewToConsider is null)
			{
				return;
			}

			// Batch lets both requests be set before layout updates.
			using(View.Batch())
			{
				if (Size.HasFlag(SizeType.Width))
				{
					// A Width of 100 with left and right margins of 8 gives 100 + 16 = 116. Before
					// ViewToConsider is laid out, its Width is -1, so the request is the margin
					// minus one until the Width change arrives.
					var width = ConsiderInvisibleViewAsZero && ViewToConsider.IsVisible is false
						? 0
						: ViewToConsider.Width + ViewToConsider.Margin.HorizontalThickness;

					View.WidthRequest = width;
				}
				if (Size.HasFlag(SizeType.Height))
				{
					var height = ConsiderInvisibleViewAsZero && ViewToConsider.IsVisible is false
						? 0
						: ViewToConsider.Height + ViewToConsider.Margin.VerticalThickness;

					View.HeightRequest = height;
				}
			}
		}
	}
}
