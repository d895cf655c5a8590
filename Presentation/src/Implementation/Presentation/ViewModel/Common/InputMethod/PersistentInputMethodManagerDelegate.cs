/*
 * Remembers the name of the last selected input method in a string storage service and offers that
 * method again later. Preferences are stored under a key made from a fixed prefix and the caller's
 * context key, so separate contexts do not share a preference. A change is saved only when the
 * filter accepts the method. On lookup, the stored name is matched against the available methods,
 * falling back to the first method when nothing is stored or the name no longer matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Contract.Storage;
using Common.Extension;
using Presentation.ViewModel.Common.InputMethod;

namespace Presentation.Implementation.Presentation.ViewModel.Common.InputMethod
{
    public class PersistentInputMethodManagerDelegate<TData> : IInputMethodManagerDelegate<TData>
    {
        private const string _storage_service_prefix_key = "InputMethodManagerDelegate_PreferedInputMethod_";

        private readonly IStorageService<string, string> _storageService;
        private readonly string _inputMethodContextKey;
        private readonly Func<IInputMethod<TData>, bool> _useAsPreferredInputMehtodFilter;

        public PersistentInputMethodManagerDelegate(IStorageService<string, string> storageService, string inputMethodContextKey,
            Func<IInputMethod<TData>, bool> useAsPreferredInputMehtodFilter = null)
        {
            storageService.AssertNotNull(nameof(storageService));
            inputMethodContextKey.AssertNotNull(nameof(inputMethodContextKey));

            _storageService = storageService;
            _inputMethodContextKey = inputMethodContextKey;
            // Without a filter, every selected method is stored as the preference.
            _useAsPreferredInputMehtodFilter = useAsPreferredInputMehtodFilter ?? (_ => true);
        }

        /// <summary>
        /// For example, the context key "Login" produces
        /// "InputMethodManagerDelegate_PreferedInputMethod_Login".
        /// </summary>
        private string StorageKey => $"{_storage_service_prefix_key}{_inputMethodContextKey}";

        public IInputMethod<TData> GetPreferredInputMethod(IEnumerable<IInputMethod<TData>> inputMethods)
        {
            // The async storage calls are blocked on with .Result, so this method runs
            // synchronously.
            if (_storageService.ContainsAsync(StorageKey).Result)
            {
                var inputName = _storageService.RestoreAsync(StorageKey).Result;
                var inputMethod = inputMethods?.FirstOrDefault(m => m.InputName == inputName);
                // The stored name may refer to a method that is not in the current list, in which
                // case the first method is used.
                return inputMethod ?? inputMethods?.FirstOrDefault();
            }

            return inputMethods?.FirstOrDefault();
        }

        public void OnInputMethodChanged(IInputMethod<TData> selectedInputMethod)
        {
            if (selectedInputMethod == null || !_useAsPreferredInputMehtodFilter(selectedInputMethod)) return;
            // The save is started without being awaited, so this method returns before storage
            // completes.
            _storageService.SaveAsync(StorageKey, selectedInputMethod.InputName);
        }
    }
}
