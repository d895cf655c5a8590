/*
 * Extends the Xamarin.Forms Frame with three bindable values, Elevation, Interactable and
 * BorderWidth, each stored through GetValue and SetValue with OneWay binding and no logic of its
 * own in the class.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
	public class MaterialFrame : Frame
	{
		public MaterialFrame() { }
		
		public static readonly BindableProperty ElevationProperty =
			BindableProperty.Create(
				propertyName: "Elevation",
				returnType: typeof(double),
				declaringType: typeof(MaterialFrame),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		public double Elevation
		{
			get => (double)GetValue(ElevationProperty);
			set => SetValue(ElevationProperty, value);
		}

		/// <summary>
		/// A bool flag held like the other values; the frame attaches no gesture or behavior to it.
		/// </summary>
		public static readonly BindableProperty InteractableProperty =
			BindableProperty.Create(
				propertyName: "Interactable",
				returnType: typeof(bool),
				declaringType: typeof(MaterialFrame),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		public bool Interactable
		{
			get => (bool)GetValue(InteractableProperty);
			set => SetValue(InteractableProperty, value);
		}

		/// <summary>
		/// An int width kept as its own property, next to the BorderColor that Frame already has.
		/// </summary>
		public static readonly BindableProperty BorderWidthProperty =
			BindableProperty.Create(
				propertyName: "BorderWidth",
				returnType: typeof(int),
				declaringType: typeof(MaterialFrame),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		public int BorderWidth
		{
			get => (int)GetValue(BorderWidthProperty);
			set => SetValue(BorderWidthProperty, value);
		}
	}
}
