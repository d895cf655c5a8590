/*
 * Defines the kinds of element that make up a timeline: an abstract base, data points that carry a
 * bound item and a selection flag, and spacers that carry nothing. The Start, Middle and End
 * data-point types add no members, so code can tell them apart only by their runtime type.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    public abstract class BaseTimelineElement : Element
    {
        protected BaseTimelineElement()
        {
        }
    }

    /// <summary>
    /// Both properties are stored through the bindable-property system, so they can be data-bound
    /// and raise change notifications. IsSelected has no default value given, so it reads as false
    /// until set.
    /// </summary>
    public abstract class DataPointTimelineElement : BaseTimelineElement
    {
        /// <summary>Bindable property for <see cref="IsSelected"/>.</summary>
        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(BaseTimelineElement));

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        /// <summary>Bindable property for <see cref="Item"/>.</summary>
        public static readonly BindableProperty ItemProperty =
            BindableProperty.Create(nameof(Item), typeof(object), typeof(BaseTimelineElement));

        /// <summary>
        /// Typed as object, so any data item can be attached here, and readers must cast it back
        /// themselves.
        /// </summary>
        public object Item
        {
            get => GetValue(ItemProperty);
            set => SetValue(ItemProperty, value);
        }
    }

    public class StartDataPointTimelineElement : DataPointTimelineElement
    {
        public StartDataPointTimelineElement() : base()
        {
        }
    }

    public class MiddleDataPointTimelineElement : DataPointTimelineElement
    {
        public MiddleDataPointTimelineElement() : base()
        {
        }
    }

    public class EndDataPointTimelineElement : DataPointTimelineElement
    {
        public EndDataPointTimelineElement() : base()
        {
        }
    }

    /// <summary>
    /// Derives from the base rather than from DataPointTimelineElement, so a spacer has no Item or
    /// IsSelected to bind.
    /// </summary>
    public class SpacerTimelineElement : BaseTimelineElement
    {
        public SpacerTimelineElement() : base()
        {
        }
    }
}
