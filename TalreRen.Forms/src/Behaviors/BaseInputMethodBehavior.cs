using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using TalreRen.Toolkit.XF.Behaviors;
using Presentation.ViewModel.Common.InputMethod;
using Xamarin.Forms;

namespace TalreRen.Forms.Behaviors
{
    /// <summary>
    /// Base class of the behaviors that track input methods available.
    /// The behavior can be associated to one <see cref="InputMethod"/>.
    /// If the target is associated to a <see cref="ICompositeInputMethod"/>, then the input methods will be retrieved / tracked from this property, ignoring
    /// the value assigned to <see cref="InputMethod"/>.
    /// You can also directly associate the behavior to some input methods using <see cref="InputMethods"/>, and this will ignore both values assigned to
    /// <see cref="InputMethod"/> and <see cref="ICompositeInputMethod.InputMethods"/>.
    /// </summary>
    public abstract class BaseInputMethodBehavior<TView> : BaseBehavior<TView> where TView : Xamarin.Forms.View
    {
        #region Bindable Properties

        public static readonly BindableProperty InputMethodProperty =
            BindableProperty.Create(nameof(InputMethod), typeof(IInputMethod), typeof(BaseInputMethodBehavior<>));

        public static readonly BindableProperty InputMethodsProperty =
            BindableProperty.Create(nameof(InputMethods), typeof(IEnumerable<IInputMethod>), typeof(BaseInputMethodBehavior<>));

        #endregion

        #region Properties

        /// <summary>
        /// Input methods to monitor.
        /// </summary>
        public IEnumerable<IInputMethod> InputMethods
        {
            get => (IEnumerable<IInputMethod>)GetValue(InputMethodsProperty);
            set => SetValue(InputMethodsProperty, value);
        }

        /// <summary>
        /// Single input method  or composite input method to monitor.
        /// </summary>
        public IInputMethod InputMethod
        {
            get => (IInputMethod)GetValue(InputMethodProperty);
            set => SetValue(InputMethodProperty, value);
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Both properties go through the same refresh because GetInputMethods picks between them.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == InputMethodsProperty.PropertyName)
            {
                OnInputMethodsChanged();
            }
            else if (propertyName == InputMethodProperty.PropertyName)
            {
                OnInputMethodsChanged();
            }
        }

        /// <summary>
        /// Bound values may change with the binding context, so the input methods are re-evaluated.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            OnInputMethodsChanged();
        }

        /// <summary>
        /// Called on property changes and binding context changes, which can happen before the
        /// behavior is attached, so implementations must cope with a missing view.
        /// </summary>
        protected abstract void OnInputMethodsChanged();

        #endregion

        #region Protected methods

        /// <summary>
        /// Precedence: an explicit InputMethods list, then the children of a composite InputMethod,
        /// then the single InputMethod wrapped in an array; null when none is set.
        /// </summary>
        protected IEnumerable<IInputMethod> GetInputMethods()
        {
            if (InputMethods != null)
            {
                return InputMethods;
            }

            if (InputMethod is ICompositeInputMethod compositeInputMethod)
            {
                return compositeInputMethod.InputMethods;
            }

            if (InputMethod != null)
            {
                return new[] { InputMethod };
            }

            return null;
        }

        #endregion
    }
}
