/*
 * Shows validation errors on a material text input control by subscribing to the bound
 * ValidationHelper's ValidationChanged stream. On an invalid state it paints the assistive text,
 * strokes and floating label in ErrorColor and shows the error text. On a valid state it puts back
 * the colours captured at attach time and clears the assistive text. The subscription lives in a
 * SerialDisposable, so swapping ValidationHelper replaces it, and the captured colours are
 * restored again when Disposables is disposed.
 */
using System;
using System.Reactive.Disposables;
using ReactiveUI.Validation.Helpers;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Extensions.Views;
using Xamarin.Forms;
using ReactiveUI;
using System.Runtime.CompilerServices;
using System.Reactive.Linq;
using System.Reactive;

namespace TalreRen.Toolkit.XF.Behaviors
{
	public class MaterialTextInputValidationBehavior : BaseBehavior<VisualElement>
	{
		public static readonly BindableProperty ValidationHelperProperty =
			BindableProperty.Create(nameof(ValidationHelper), typeof(ValidationHelper), typeof(MaterialTextInputValidationBehavior));

		public static readonly BindableProperty ErrorColorProperty =
			BindableProperty.Create(nameof(ErrorColor), typeof(Color), typeof(MaterialTextInputValidationBehavior),
									defaultValueCreator: DefaultErrorColor);

		SerialDisposable _validationStateSerialDisposable;
		/// <summary>
		/// The control's colours are read once in OnAttachedTo, and each valid state and the final
		/// cleanup return to this snapshot, so colours set on the control after attaching are
		/// overwritten.
		/// </summary>
		MaterialTextInputControlExtensions.MaterialTextInputControlColors? _normalColors;

		public ValidationHelper ValidationHelper
		{
			get => (ValidationHelper)GetValue(ValidationHelperProperty);
			set => SetValue(ValidationHelperProperty, value);
		}

		public Color ErrorColor
		{
			get => (Color)GetValue(ErrorColorProperty);
			set => SetValue(ErrorColorProperty, value);
		}

		IMaterialTextInputControl MaterialTextInput => View as IMaterialTextInputControl;

		protected override void OnAttachedTo(VisualElement view)
		{
			base.OnAttachedTo(view);

			_validationStateSerialDisposable = new SerialDisposable().DisposeWith(Disposables);

			_normalColors = MaterialTextInputControlExtensions.SnapshotColors(MaterialTextInput);

			Disposable.Create(() =>
			{
				if (_normalColors.HasValue)
				{
					MaterialTextInput.RestoreColors(_normalColors.Value);
				}
			}).DisposeWith(Disposables);

			UpdateValidationBinding();
		}

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (!IsAttached)
			{
				return;
			}

			if (propertyName == ValidationHelperProperty.PropertyName)
			{
				UpdateValidationBinding();
			}
		}

		void UpdateValidationBinding()
		{
			_validationStateSerialDisposable.Disposable?.Dispose();

			if (ValidationHelper != null)
			{
				var entry = MaterialTextInput;
				// ErrorColor is read once here, so changing it only takes effect after
				// ValidationHelper changes and this method subscribes again.
				var errorColor = ErrorColor;

				_validationStateSerialDisposable.Disposable = ValidationHelper.ValidationChanged
																			  .Subscribe(state =>
				{
					if (state.IsValid)
					{
						if (_normalColors.HasValue)
						{
							entry.RestoreColors(_normalColors.Value);
						}

						entry.AssistiveText = null;
					}
					else
					{
						// Batch groups the five property sets below into one update of the view.
						using (View.Batch())
						{
							entry.AssistiveTextColor = errorColor;
							entry.StrokeColor = errorColor;
							entry.FocusedStrokeColor = errorColor;
							entry.FloatingLabelTextColor = errorColor;
							entry.AssistiveText = state.Text.ToSingleLine(",");
						}
					}
				});
			}
		}

		static object DefaultErrorColor(BindableObject bindable)
		{
			// Uses the app-wide ValidationErrorColor resource when it exists and holds a Color; a
			// missing key or any other value type falls back to red.
			if (Application.Current.Resources.TryGetValue("ValidationErrorColor", out var color) && color is Color validationErrorColor)
			{
				return validationErrorColor;
			}

			return Color.Red;
		}
	}
}
