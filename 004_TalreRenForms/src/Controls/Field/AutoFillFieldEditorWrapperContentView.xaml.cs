using Xamarin.CommunityToolkit.UI.Views;
using System.Windows.Input;
using TalreRen.Forms.Behaviors.Field;
using Xamarin.Essentials;
using TalreRen.Forms.View.FormViewer.AutoFill.Section;
using TalreRen.Forms.Behaviors;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.Controls.Field {
    public partial class AutoFillFieldEditorWrapperContentView : BaseContentView {
        /// <summary>
        /// OneWayToSource with a private setter means the view pushes the behavior out to its
        /// binding instead of receiving one, so callers cannot assign it directly.
        /// </summary>
        public static readonly BindableProperty AutoFillBehaviorProperty = BindableProperty.Create(nameof(AutoFillBehavior), typeof(AutoFillBehaviorKeepOriginalValueBehavior), typeof(AutoFillFieldEditorWrapperContentView), null, BindingMode.OneWayToSource, propertyChanged: OnAutoFillBehaviorChanged);
        /// <summary>
        /// The command properties bind OneTime, so a command replaced on the view model after the
        /// first binding is not picked up.
        /// </summary>
        public static readonly BindableProperty OpenAutoFillParentFormViewCommandProperty = BindableProperty.Create(nameof(OpenAutoFillParentFormViewCommand), typeof(ICommand), typeof(AutoFillFieldEditorWrapperContentView), null, BindingMode.OneTime, propertyChanged: OnOpenAutoFillParentFormViewCommandChanged);
        public static readonly BindableProperty SwitchValueCommandProperty = BindableProperty.Create(nameof(SwitchValueCommand), typeof(ICommand), typeof(AutoFillFieldEditorWrapperContentView), null, BindingMode.OneTime, propertyChanged: OnSwitchValueCommandChanged);
        public static readonly BindableProperty CheckFieldEditabilityCommandProperty = BindableProperty.Create(nameof(CheckFieldEditabilityCommand), typeof(ICommand), typeof(AutoFillFieldEditorWrapperContentView), null, BindingMode.OneTime, propertyChanged: OnCheckFieldEditabilityCommandChanged);
        /// <summary>
        /// Holds the editor to show inside the wrapper; the inline template fills it with a
        /// read-only multi-line text editor.
        /// </summary>
        public static readonly BindableProperty FieldContentViewProperty = BindableProperty.Create(nameof(FieldContentView), typeof(Xamarin.Forms.View), typeof(AutoFillFieldEditorWrapperContentView), null, BindingMode.OneWay, null);
        /// <summary>
        /// The token pairs a source object with the section control view it came from; it is stored
        /// as a nullable tuple, so the getter's cast returns null while nothing is set.
        /// </summary>
        public static readonly BindableProperty RelatedFormAutoFillSectionFieldViewTokenProperty = BindableProperty.Create(nameof(RelatedFormAutoFillSectionFieldViewToken), typeof((object source, FormAutoFillSectionControlView childControlView)), typeof(AutoFillFieldEditorWrapperContentView), null, propertyChanged: OnRelatedFormAutoFillSectionFieldViewTokenChanged);

        public AutoFillFieldEditorWrapperContentView() {
            InitializeComponent();
        }

        /// <summary>
        /// Get-only from outside; the value flows outward through the OneWayToSource binding.
        /// </summary>
        public AutoFillBehaviorKeepOriginalValueBehavior AutoFillBehavior {
            get => (AutoFillBehaviorKeepOriginalValueBehavior)GetValue(AutoFillBehaviorProperty);
            private set => SetValue(AutoFillBehaviorProperty, value);
        }

        public ICommand OpenAutoFillParentFormViewCommand {
            get => (ICommand)GetValue(OpenAutoFillParentFormViewCommandProperty);
            set => SetValue(OpenAutoFillParentFormViewCommandProperty, value);
        }

        public Xamarin.Forms.View FieldContentView {
            get => (Xamarin.Forms.View)GetValue(FieldContentViewProperty);
            set => SetValue(FieldContentViewProperty, value);
        }

        public ICommand SwitchValueCommand {
            get => (ICommand)GetValue(SwitchValueCommandProperty);
            set => SetValue(SwitchValueCommandProperty, value);
        }

        public ICommand CheckFieldEditabilityCommand {
            get => (ICommand)GetValue(CheckFieldEditabilityCommandProperty);
            set => SetValue(CheckFieldEditabilityCommandProperty, value);
        }

        /// <summary>
        /// The casts go through the nullable tuple type, so reading before any assignment gives
        /// null rather than throwing.
        /// </summary>
        public (object source, FormAutoFillSectionControlView childControlView)? RelatedFormAutoFillSectionFieldViewToken {
            get => ((object, FormAutoFillSectionControlView)?)GetValue(RelatedFormAutoFillSectionFieldViewTokenProperty);
            set => SetValue(RelatedFormAutoFillSectionFieldViewTokenProperty, value);
        }
    }
}
