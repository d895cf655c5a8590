/*
 * A Grid-based control whose layout is built from its compiled XAML and which exposes four
 * bindable properties: a date text, a tooltip text and two flags about record synchronization. No
 * logic runs in the class itself. Each property is a plain wrapper over a static BindableProperty,
 * so values live in the BindableObject store and can be set through data binding.
 */
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecordDateLabel : Grid
    {
        #region " CONSTRUCTORS "

        public RecordDateLabel()
        {
            // Builds the visual tree from the XAML; anything touching named elements must run
            // after this call.
            InitializeComponent();
        }

        #endregion

        #region " BINDABLE PROPERTIES "

        #region " DATE "

        public string Date
        {
            // An unset Date reads as string.Empty rather than null, because that is the registered
            // default value.
            get => (string)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }
        /// <summary>
        /// OneWay makes values flow only from a binding source into the control; values set here
        /// are not pushed back to a view model.
        /// </summary>
        public static readonly BindableProperty DateProperty =
            BindableProperty.Create(nameof(Date),
                                    typeof(string),
                                    typeof(RecordDateLabel),
                                    string.Empty,
                                    defaultBindingMode: BindingMode.OneWay);

        #endregion

        #region " TOOLTIP "

        public string Tooltip
        {
            get => (string)GetValue(TooltipProperty);
            set => SetValue(TooltipProperty, value);
        }
        public static readonly BindableProperty TooltipProperty =
            BindableProperty.Create(nameof(Tooltip),
                                    typeof(string),
                                    typeof(RecordDateLabel),
                                    string.Empty,
                                    defaultBindingMode: BindingMode.OneWay);

        #endregion

        #region " IS RECORD SYNCHRONIZED "

        public bool IsRecordSynchronized
        {
            get => (bool)GetValue(IsRecordSynchronizedProperty);
            set => SetValue(IsRecordSynchronizedProperty, value);
        }
        /// <summary>
        /// The default is true, so a record counts as synchronized unless a binding or caller sets
        /// false.
        /// </summary>
        public static readonly BindableProperty IsRecordSynchronizedProperty =
            BindableProperty.Create(nameof(IsRecordSynchronized),
                                    typeof(bool),
                                    typeof(RecordDateLabel),
                                    true,
                                    defaultBindingMode: BindingMode.OneWay);

        #endregion

        #region " SHOW NOT SYNCHRONIZED MESSAGE IF NEEDED "

        public bool ShowNotSynchronizedMessageIfNeeded
        {
            get => (bool)GetValue(ShowNotSynchronizedMessageIfNeededProperty);
            set => SetValue(ShowNotSynchronizedMessageIfNeededProperty, value);
        }
        /// <summary>
        /// Also defaults to true, like IsRecordSynchronized, so the control starts with this flag
        /// enabled.
        /// </summary>
        public static readonly BindableProperty ShowNotSynchronizedMessageIfNeededProperty =
            BindableProperty.Create(nameof(ShowNotSynchronizedMessageIfNeeded),
                                    typeof(bool),
                                    typeof(RecordDateLabel),
                                    true,
                                    defaultBindingMode: BindingMode.OneWay);

        #endregion

        #endregion
    }
}
