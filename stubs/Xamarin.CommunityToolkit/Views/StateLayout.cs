// Stands in for Xamarin.CommunityToolkit's StateLayout, StateView and LayoutState: a layout shows
// the state views that match its current state instead of its own children.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum LayoutState
    {
        None,
        Loading,
        Saving,
        Success,
        Error,
        Empty,
        Custom
    }

    /// <summary>
    /// The content shown for one state; Template, when set, makes the content when it is first shown.
    /// </summary>
    public class StateView : ContentView
    {
        /// <summary>
        /// Unlike Xamarin.CommunityToolkit's StateView, this stub has no RepeatCount, so each
        /// matching view is shown once.
        /// </summary>
        public static readonly BindableProperty StateKeyProperty =
            BindableProperty.Create(nameof(StateKey), typeof(LayoutState), typeof(StateView), LayoutState.None);

        public static readonly BindableProperty CustomStateKeyProperty =
            BindableProperty.Create(nameof(CustomStateKey), typeof(string), typeof(StateView));

        public static readonly BindableProperty TemplateProperty =
            BindableProperty.Create(nameof(Template), typeof(DataTemplate), typeof(StateView));

        public LayoutState StateKey
        {
            get => (LayoutState)GetValue(StateKeyProperty);
            set => SetValue(StateKeyProperty, value);
        }

        public string CustomStateKey
        {
            get => (string)GetValue(CustomStateKeyProperty);
            set => SetValue(CustomStateKeyProperty, value);
        }

        public DataTemplate Template
        {
            get => (DataTemplate)GetValue(TemplateProperty);
            set => SetValue(TemplateProperty, value);
        }
    }

    /// <summary>
    /// Attached to a layout: while CurrentState is not None, the layout holds the StateViews whose
    /// StateKey is the current state (and, for Custom, whose CustomStateKey is CurrentCustomStateKey);
    /// back at None it gets its own children again.
    /// </summary>
    public static class StateLayout
    {
        /// <summary>
        /// Xamarin.CommunityToolkit's StateLayout also has AnimateStateChanges; this stub has no
        /// such property and always swaps children without animation.
        /// </summary>
        public static readonly BindableProperty StateViewsProperty =
            BindableProperty.CreateAttached("StateViews", typeof(IList<StateView>), typeof(StateLayout), null,
                defaultValueCreator: CreateStateViews);

        public static readonly BindableProperty CurrentStateProperty =
            BindableProperty.CreateAttached("CurrentState", typeof(LayoutState), typeof(StateLayout), LayoutState.None,
                propertyChanged: (b, o, n) => Update(b));

        public static readonly BindableProperty CurrentCustomStateKeyProperty =
            BindableProperty.CreateAttached("CurrentCustomStateKey", typeof(string), typeof(StateLayout), null,
                propertyChanged: (b, o, n) => Update(b));

        private static readonly BindableProperty OwnChildrenProperty =
            BindableProperty.CreateAttached("OwnChildren", typeof(List<View>), typeof(StateLayout), null);

        public static IList<StateView> GetStateViews(BindableObject bindable) => (IList<StateView>)bindable.GetValue(StateViewsProperty);

        public static void SetStateViews(BindableObject bindable, IList<StateView> value) => bindable.SetValue(StateViewsProperty, value);

        public static LayoutState GetCurrentState(BindableObject bindable) => (LayoutState)bindable.GetValue(CurrentStateProperty);

        public static void SetCurrentState(BindableObject bindable, LayoutState value) => bindable.SetValue(CurrentStateProperty, value);

        public static string GetCurrentCustomStateKey(BindableObject bindable) => (string)bindable.GetValue(CurrentCustomStateKeyProperty);

        public static void SetCurrentCustomStateKey(BindableObject bindable, string value) => bindable.SetValue(CurrentCustomStateKeyProperty, value);

        private static object CreateStateViews(BindableObject bindable)
        {
            var stateViews = new ObservableCollection<StateView>();
            stateViews.CollectionChanged += (sender, e) => Update(bindable);
            return stateViews;
        }

        private static void Update(BindableObject bindable)
        {
            if (bindable is not Layout<View> layout)
            {
                return;
            }

            var state = GetCurrentState(layout);
            var ownChildren = (List<View>)layout.GetValue(OwnChildrenProperty);
            if (state == LayoutState.None)
            {
                if (ownChildren != null)
                {
                    layout.Children.Clear();
                    ownChildren.ForEach(layout.Children.Add);
                    layout.ClearValue(OwnChildrenProperty);
                }

                return;
            }

            if (ownChildren == null)
            {
                layout.SetValue(OwnChildrenProperty, layout.Children.Where(c => c is not StateView).ToList());
            }

            var key = GetCurrentCustomStateKey(layout);
            layout.Children.Clear();
            foreach (var stateView in GetStateViews(layout).Where(v => v.StateKey == state && (state != LayoutState.Custom || v.CustomStateKey == key)))
            {
                if (stateView.Content == null && stateView.Template != null)
                {
                    stateView.Content = (View)stateView.Template.CreateContent();
                }

                layout.Children.Add(stateView);
            }
        }
    }
}
