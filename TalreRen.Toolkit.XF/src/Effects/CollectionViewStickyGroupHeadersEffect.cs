/*
 * Turns sticky group headers on for a CollectionView through the boolean UseStickyGroupHeaders
 * attached property. OnValueChanged removes any existing effect of this type and adds a new one
 * only while the property reads true. OnAttached then rejects any element that is not a
 * CollectionView.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class CollectionViewStickyGroupHeadersEffect : RoutingEffect
    {
        public static readonly BindableProperty UseStickyGroupHeadersProperty =
            BindableProperty.CreateAttached(
                "UseStickyGroupHeaders",
                typeof(bool),
                typeof(CollectionViewStickyGroupHeadersEffect),
                null,
                BindingMode.OneWay,
                propertyChanged: OnValueChanged);

        public CollectionViewStickyGroupHeadersEffect() : base("TalreRen.Toolkit.XF.Effects.CollectionViewStickyGroupHeadersEffect")
        {
        }

        /// <summary>
        /// Because of this check, setting the property to true on another view type fails once the
        /// effect attaches. False is harmless on any view, because no effect is added.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            if (Element is null)
            {
            }
            else if (!(Element is CollectionView))
            {
                throw new Exception($"{GetType().Name} applies only to CollectionView");
            }
        }

        public static bool GetUseStickyGroupHeaders(BindableObject element)
        {
            return (bool) element.GetValue(UseStickyGroupHeadersProperty);
        }

        public static void SetUseStickyGroupHeaders(BindableObject element, bool value)
        {
            element.SetValue(UseStickyGroupHeadersProperty, value);
        }

        private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement view)
            {
                var effect = view.Effects.FirstOrDefault(e => e is CollectionViewStickyGroupHeadersEffect);
                if (effect != null)
                {
                    view.Effects.Remove(effect);
                }

                // This reads the stored value back instead of using newValue. The two agree,
                // because this callback runs after the new value is stored.
                if (GetUseStickyGroupHeaders(bindable))
                {
                    view.Effects.Add(new CollectionViewStickyGroupHeadersEffect());
                }
            }
        }
    }
}
