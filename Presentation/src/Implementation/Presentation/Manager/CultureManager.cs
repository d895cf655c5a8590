/*
 * Keeps the application's UI culture and the culture of two resource string sets in step, and
 * exposes the active choice as a reactive CurrentCulture property. The constructor builds the
 * supported list and applies the default culture at once. TrySetCulture asks
 * ValidateApplicationLanguage whether a request is accepted, and only then lets
 * ChangeApplicationLanguage write CultureInfo.CurrentUICulture and both resource cultures. In
 * TrySetCulture, CurrentCulture is assigned after that change, so observers are notified of a
 * culture that is already applied.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Manager;
using ReactiveUI;
using PresentationStrings = Presentation.Resources.i18n.Strings;
using ReactiveUI.Fody.Helpers;

namespace Presentation.Implementation.Presentation.Manager
{
    public class CultureManager : ReactiveObject, ICultureManager, IDisposable
    {
        private readonly ILogger _logger;
        private readonly CultureInfo _defaultCulture;
        private readonly IList<CultureInfo> _supportedCultures;
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        
        private bool _isDisposing = false;
        private CultureInfo _currentCultureInfo;
        
        [Reactive]
        public CultureInfo CurrentCulture { get; private set; }


        public IEnumerable<CultureInfo> SupportedCultures => _supportedCultures;

        public CultureManager(
            ILogger logger,
            CultureInfo defaultCulture,
            params CultureInfo[] supportedCultures)
        {
            logger.AssertNotNull(nameof(logger));
            defaultCulture.AssertNotNull(nameof(defaultCulture));
            supportedCultures.AssertNotNull(nameof(supportedCultures));

            _logger = logger;
            _defaultCulture = defaultCulture;
            // The default is appended and duplicates are removed, so the list always holds the
            // default even when no cultures are passed; for example, supported en-US and de-DE
            // with default en-US gives two entries, not three.
            _supportedCultures = supportedCultures.Append(defaultCulture).Distinct().ToList();

            CurrentCulture = defaultCulture;

            // Applies the default before any TrySetCulture call, so resource lookups made right
            // after construction already use it.
            ChangeApplicationLanguage(defaultCulture);
        }

        /// <summary>
        /// Returns true only when the requested culture itself is applied. Because
        /// ValidateApplicationLanguage returns either the request or the default, a false result
        /// with fallbackToDefault set always switches to the default culture; without the flag,
        /// nothing changes.
        /// </summary>
        public bool TrySetCulture(CultureInfo cultureInfo, bool fallbackToDefault = false)
        {
            var validatedCulture = ValidateApplicationLanguage(cultureInfo);
            // The validated culture is the same instance as the request only when the request was
            // accepted, so this test separates acceptance from falling back to the default.
            if (cultureInfo != null && validatedCulture == cultureInfo)
            {
                ChangeApplicationLanguage(cultureInfo);
                CurrentCulture = cultureInfo;
                return true;
            }

            // A rejected or null request is still reported as false even though the default
            // culture is now applied.
            if (fallbackToDefault)
            {
                ChangeApplicationLanguage(validatedCulture);
                CurrentCulture = validatedCulture;
            }
            return false;
        }

        private CultureInfo ValidateApplicationLanguage(CultureInfo cultureInfo)
        {
            // Asking again for the current culture is accepted without checking the supported
            // list.
            if (cultureInfo != null && cultureInfo == CurrentCulture)
            {
                return CurrentCulture;
            }

            // && binds tighter than ||, so a request is rejected when it is null, or when it is
            // neither in the list nor shares a two-letter language with an entry; with en-US and
            // de-DE supported, fr-FR falls back to the default while de-AT is accepted as de-AT.
            if (cultureInfo == null ||
                !_supportedCultures.Contains(cultureInfo) &&
                !_supportedCultures.Any(c => c.TwoLetterISOLanguageName == cultureInfo.TwoLetterISOLanguageName))
            {
                return _defaultCulture;
            }

            return cultureInfo;
        }

        private void ChangeApplicationLanguage(CultureInfo cultureInfo)
        {
            _logger.Info(string.Format("App culture set to {0}", cultureInfo));

            // Sets the UI culture of the calling thread, then gives both resource classes the same
            // culture on the next line so their lookups match.
            CultureInfo.CurrentUICulture = cultureInfo;
            (PresentationStrings.Culture, global::ApplicationService.Resources.i18n.Strings.Culture) = (cultureInfo, cultureInfo);
        }

        public void Dispose()
        {
            // Makes a second Dispose call do nothing.
            if (_isDisposing)
            {
                return;
            }

            _isDisposing = true;
            _disposables.Dispose();
        }
    }
}
