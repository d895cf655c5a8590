/*
 * Chooses a preferred input method through a replaceable selector and ignores later selection
 * changes, so nothing is remembered between uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Presentation.ViewModel.Common.InputMethod;

namespace Presentation.Implementation.Presentation.ViewModel.Common.InputMethod
{
    public class NonPersistentInputMethodManagerDelegate<TData> : IInputMethodManagerDelegate<TData>
    {
        private readonly Func<IEnumerable<IInputMethod<TData>>, IInputMethod<TData>> _preferredInputMethodSelector;

        public NonPersistentInputMethodManagerDelegate(Func<IEnumerable<IInputMethod<TData>>, IInputMethod<TData>> preferredInputMethodSelector = null)
        {
            // Without a selector, the first method is chosen, and a null or empty sequence yields
            // null.
            _preferredInputMethodSelector = preferredInputMethodSelector ?? (methods => methods?.FirstOrDefault());
        }

        public IInputMethod<TData> GetPreferredInputMethod(IEnumerable<IInputMethod<TData>> inputMethods)
        {
            return _preferredInputMethodSelector(inputMethods);
        }

        /// <summary>
        /// Ignoring changes is what makes this delegate non-persistent.
        /// </summary>
        public void OnInputMethodChanged(IInputMethod<TData> selectedInputMethod) { /* Do nothing */ }
    }
}
