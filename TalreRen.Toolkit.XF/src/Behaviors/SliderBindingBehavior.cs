/*
 * Drives a Slider's Minimum, Maximum and Value from bindable properties on the behavior, so they
 * can be bound in any order without the slider clamping the value against stale limits. The
 * slider's Value is bound back to the behavior's Value. Every change to the three properties or to
 * the binding context reapplies all of them in one batch.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public class SliderBindingBehavior : BaseBehavior<Slider>
    {
        public static readonly BindableProperty MinimumProperty = BindableProperty.Create("Minimum", typeof(double), typeof(SliderBindingBehavior), Slider.MinimumProperty.DefaultValue);
        public static readonly BindableProperty MaximumProperty = BindableProperty.Create("Maximum", typeof(double), typeof(SliderBindingBehavior), Slider.MaximumProperty.DefaultValue);
        public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(double), typeof(SliderBindingBehavior), Slider.ValueProperty.DefaultValue, BindingMode.TwoWay);

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        protected override void OnAttachedTo(Slider slider)
        {
            base.OnAttachedTo(slider);
            // BindingMode.Default takes the slider Value property's own default mode, so slider
            // drags flow back into the behavior's TwoWay Value.
            slider.SetBinding(Slider.ValueProperty, new Binding(nameof(Value), BindingMode.Default, source: this));
        }

        protected override void OnDetachingFrom(Slider slider)
        {
            base.OnDetachingFrom(slider);
            slider.RemoveBinding(Slider.ValueProperty);
        }

        protected override void OnDetachingFrom(BindableObject bindable)
        {
            base.OnDetachingFrom(bindable);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            UpdateControlProperties();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == MinimumProperty.PropertyName)
                UpdateControlProperties();
            else if (propertyName == MaximumProperty.PropertyName)
                UpdateControlProperties();
            else if (propertyName == ValueProperty.PropertyName)
                UpdateControlProperties();
        }

        private void UpdateControlProperties()
        {
            var slider = View;
            // Nothing is applied before attachment or before a binding context exists, when the
            // bound values may not be set yet.
            if (slider is null || !IsAttached || BindingContext is null) return;
            // BatchBegin and BatchCommit group the temporary wide range and the final limits into
            // one update.
            slider.BatchBegin();
            // Opening the range to the full double span first keeps the new Value from being
            // clamped by the previous limits.
            slider.Minimum = double.MinValue;
            slider.Maximum = double.MaxValue;
            slider.Value = Value;
            // A limit is applied only if it still contains the value; e.g. Minimum 0, Maximum 10
            // and Value 15 leave Maximum at double.MaxValue, so 15 is kept.
            if (Minimum <= slider.Value) slider.Minimum = Minimum;
            if (Maximum >= slider.Value) slider.Maximum = Maximum;
            slider.BatchCommit();
        }
    }
}
