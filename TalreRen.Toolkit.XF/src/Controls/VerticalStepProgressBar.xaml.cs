/*
 * A vertical step progress bar that forwards its Scrolled event to an inner ScrollView and can
 * scroll to the child whose BindingContext is a given object. Scroll requests go through a
 * one-slot semaphore, so only one runs at a time. Each request waits for the slot, then on the
 * main thread finds the child again, scrolls to it, and releases the slot.
 */
using System;
using System.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerticalStepProgressBar : BaseStepProgressBar
    {
        public static readonly BindableProperty StepViewHeightRequestProperty
            = BindableProperty.Create(nameof(StepViewHeightRequest), typeof(double), typeof(VerticalStepProgressBar), -1.0, BindingMode.OneWay);

        public static readonly BindableProperty VerticalGradientProgressBarStyleProperty
            = BindableProperty.Create(nameof(VerticalGradientProgressBarStyle), typeof(Style), typeof(VerticalStepProgressBar), null, BindingMode.OneWay);

        /// <summary>
        /// One slot, so a second ScrollTo waits until the previous scroll's task ends; every path
        /// in ScrollTo's continuation releases it.
        /// </summary>
        private readonly SemaphoreSlim _scrollingSemaphoreSlim;

        public VerticalStepProgressBar()
        {
            _scrollingSemaphoreSlim = new SemaphoreSlim(1);
            InitializeComponent();
        }

        public override event EventHandler<ScrolledEventArgs> Scrolled
        {
            // Handlers attach straight to the inner ScrollView, so the sender they receive is that
            // ScrollView.
            add => ScrollView.Scrolled += value;
            remove => ScrollView.Scrolled -= value;
        }

        public double StepViewHeightRequest
        {
            get => (double)GetValue(StepViewHeightRequestProperty);
            set => SetValue(StepViewHeightRequestProperty, value);
        }

        public Style VerticalGradientProgressBarStyle
        {
            get => (Style)GetValue(VerticalGradientProgressBarStyleProperty);
            set => SetValue(VerticalGradientProgressBarStyleProperty, value);
        }

        public override void ScrollTo(object o, ScrollToPosition position, bool animate)
        {
            // Returns at once when no child matches, so no wait is queued for it.
            if (StackLayout.Children.FirstOrDefault(c => c.BindingContext == o) == null)
            {
                return;
            }

            _scrollingSemaphoreSlim.WaitAsync()
                .ContinueWith(t => Device.BeginInvokeOnMainThread(() =>
                {
                    // Searched again because the children may have changed while this request
                    // waited.
                    var scrollTo = StackLayout.Children.FirstOrDefault(c => c.BindingContext == o);
                    if (scrollTo == null)
                    {
                        _scrollingSemaphoreSlim.Release();
                        return;
                    }

                    ScrollView.ScrollToAsync(scrollTo, position, animate)
                        .ContinueWith(st =>
                        {
                            // Runs whether the scroll completed or faulted, so the slot is freed
                            // either way.
                            _scrollingSemaphoreSlim.Release();
                        });
                }));
        }
    }
}
