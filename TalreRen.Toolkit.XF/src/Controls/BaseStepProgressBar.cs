/*
 * A content view base class for step progress bars that tracks the first and last Step of its
 * ItemsSource. When ItemsSource is replaced, the handler is detached from the old collection in
 * OnPropertyChanging and attached to the new one in OnPropertyChanged, so collection changes keep
 * FirstStep and LastStep current. Subclasses provide scrolling through the abstract Scrolled event
 * and ScrollTo method.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    public abstract class BaseStepProgressBar : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
        propertyName: nameof(ItemsSource),
        returnType: typeof(IEnumerable),
        declaringType: typeof(BaseStepProgressBar),
        defaultValue: default(IEnumerable));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            // The setter is private, so outside code can change the source only through SetValue
            // on ItemsSourceProperty or through a binding.
            private set => SetValue(ItemsSourceProperty, value);
        }

        public static readonly BindableProperty FirstStepProperty = BindableProperty.Create(
         propertyName: nameof(FirstStep),
         returnType: typeof(Step),
         declaringType: typeof(BaseStepProgressBar),
         defaultValue: default(Step));

        public Step FirstStep
        {
            get => (Step)GetValue(FirstStepProperty);
            private set => SetValue(FirstStepProperty, value);
        }

        public static readonly BindableProperty LastStepProperty = BindableProperty.Create(
         propertyName: nameof(LastStep),
         returnType: typeof(Step),
         declaringType: typeof(BaseStepProgressBar),
         defaultValue: default(Step));

        public Step LastStep
        {
            get => (Step)GetValue(LastStepProperty);
            private set => SetValue(LastStepProperty, value);
        }

        /// <summary>
        /// Scrolling is left to subclasses, which supply their own scrollable content.
        /// </summary>
        public abstract event EventHandler<ScrolledEventArgs> Scrolled;

        public abstract void ScrollTo(object o, ScrollToPosition position, bool animate);

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                var collection = ItemsSource as INotifyCollectionChanged;
                if (collection is not null)
                    collection.CollectionChanged += OnCollectionChanged;
                UpdateFirstAndLastStepRefences();
            }
        }

        protected override void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);
            // This runs while the old collection is still in ItemsSource, so the handler is
            // removed from the old source before the new one replaces it.
            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                var collection = ItemsSource as INotifyCollectionChanged;
                if (collection is not null)
                    collection.CollectionChanged -= OnCollectionChanged;
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args) => UpdateFirstAndLastStepRefences();

        private void UpdateFirstAndLastStepRefences()
        {
            // Cast throws if any item is not a Step. An empty or null source sets both references
            // to null, and a single item becomes both first and last.
            FirstStep = ItemsSource?.Cast<Step>()?.FirstOrDefault();
            LastStep = ItemsSource?.Cast<Step>()?.LastOrDefault();
        }
    }
}
