/*
 * Connects a reordering delegate to a CollectionView or ListView through a platform effect.
 * Setting the ItemReorderingEffectDelegate attached property runs OnDelegateChanged, which removes
 * the view's existing effect of this type. For a non-null delegate, it then adds a new effect
 * built around that delegate. The delegate is fixed for each effect instance, so swapping
 * delegates always means swapping effects.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class CollectionViewItemReorderingEffect : RoutingEffect
    {
        public static readonly BindableProperty ItemReorderingEffectDelegateProperty =
            BindableProperty.CreateAttached(
                "ItemReorderingEffectDelegate",
                typeof(ICollectionViewItemReorderingEffectDelegate),
                typeof(CollectionViewItemReorderingEffect),
                default(ICollectionViewItemReorderingEffectDelegate),
                BindingMode.OneWay,
                propertyChanged: OnDelegateChanged);

        public ICollectionViewItemReorderingEffectDelegate CollectionViewItemReorderingEffectDelegate { get; }

        public CollectionViewItemReorderingEffect(ICollectionViewItemReorderingEffectDelegate
            collectionViewItemReorderingEffectDelegate) : base("TalreRen.Toolkit.XF.Effects.CollectionViewItemReorderingEffect")
        {
            // Null is rejected here. OnDelegateChanged never passes null because its type pattern
            // filters null out first, so this guards direct construction.
            CollectionViewItemReorderingEffectDelegate = collectionViewItemReorderingEffectDelegate ??
                                                         throw new ArgumentNullException(nameof(
                                                             collectionViewItemReorderingEffectDelegate));
        }

        /// <summary>
        /// The element type is checked when OnAttached runs. Any element other than a
        /// CollectionView or ListView throws, with this class's runtime name in the message.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            if (Element is null)
            {
            }
            else if (!(Element is CollectionView) && !(Element is ListView))
            {
                throw new Exception($"{GetType().Name} applies only to CollectionView or ListView");
            }

        }

        public static ICollectionViewItemReorderingEffectDelegate GetItemReorderingEffectDelegate(BindableObject element)
        {
            return (ICollectionViewItemReorderingEffectDelegate) element.GetValue(ItemReorderingEffectDelegateProperty);
        }

        public static void SetItemReorderingEffectDelegate(BindableObject element,
            ICollectionViewItemReorderingEffectDelegate value)
        {
            element.SetValue(ItemReorderingEffectDelegateProperty, value);
        }

        private static void OnDelegateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement view)
            {
                var effect = view.Effects.FirstOrDefault(e => e is CollectionViewItemReorderingEffect);
                if (effect != null)
                {
                    view.Effects.Remove(effect);
                }

                // A null value fails this pattern, and so does any value that is not a delegate.
                // In either case the property change only removes the old effect.
                if (newValue is ICollectionViewItemReorderingEffectDelegate newReorderingEffectDelegateValue)
                {
                    var newEffect = new CollectionViewItemReorderingEffect(newReorderingEffectDelegateValue);
                    view.Effects.Add(newEffect);
                }
            }
        }
    }
}
