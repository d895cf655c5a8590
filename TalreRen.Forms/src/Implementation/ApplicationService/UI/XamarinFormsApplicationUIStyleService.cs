/*
 * Reports and switches the app's light or dark theme by looking for a LightTheme or DarkTheme
 * dictionary among the merged resource dictionaries of the running Xamarin.Forms application. A
 * switch swaps that dictionary on the main thread and then pushes a signal through a subject. The
 * ApplicationUIStyle stream turns each signal into a fresh read of CurrentApplicationUIStyle, so
 * subscribers see the style as it stands after the swap. One shared instance is created on first
 * access to Instance.
 */
using ApplicationService.Contract.UI;
using Common.Extension;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

using TalreRen.Forms.Resource.Theme;
using Xamarin.Forms;

namespace TalreRen.Forms.Implementation.ApplicationService.UI
{
    public class XamarinFormsApplicationUIStyleService : IApplicationUIStyleService
    {
        /// <summary>
        /// Set lazily by Instance on first access; the private constructor keeps any other instance
        /// from being created.
        /// </summary>
        private static XamarinFormsApplicationUIStyleService _instance;

        public static XamarinFormsApplicationUIStyleService Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new XamarinFormsApplicationUIStyleService();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Carries only a "style changed" signal; the style value itself is always re-read from the
        /// resource dictionaries.
        /// </summary>
        private ISubject<Unit> _applicationUIStyleSubject;

        private XamarinFormsApplicationUIStyleService()
        {
            _applicationUIStyleSubject = new Subject<Unit>();

            // StartWith gives every new subscriber the current style at once, and Select reads the
            // style when each signal arrives rather than when the stream is built.
            this.ApplicationUIStyle = _applicationUIStyleSubject.StartWith(Unit.Default)
                .Select(_ => this.CurrentApplicationUIStyle);
        }

        public UIStyle CurrentApplicationUIStyle
        {
            get
            {
                var currentResourceDictionary = Xamarin.Forms.Application.Current.Resources;

                // Light is tested first, so if both theme dictionaries were merged the result is
                // Light; with neither present the result is Unspecified.
                if (currentResourceDictionary.MergedDictionaries.Any(d => d is LightTheme))
                {
                    return UIStyle.Light;
                }
                else if (currentResourceDictionary.MergedDictionaries.Any(d => d is DarkTheme))
                {
                    return UIStyle.Dark;
                }

                return UIStyle.Unspecified;
            }
        }

        public IObservable<UIStyle> ApplicationUIStyle { get; }

        public Task<bool> SetApplicationUIStyleAsync(UIStyle style)
        {
            // Unspecified, or the style already in place, completes at once with false and changes
            // nothing.
            if (style == UIStyle.Unspecified || style == this.CurrentApplicationUIStyle)
            {
                return Task.FromResult(false);
            }

            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            // The resource dictionaries are changed on the main thread, and the returned task
            // completes with true only after that callback has run.
            Device.BeginInvokeOnMainThread(() =>
            {
                var currentResourceDictionary = Xamarin.Forms.Application.Current.Resources;
                // Only the first theme dictionary found is removed before the new one is added.
                var styleRegisteredDictionary = currentResourceDictionary.MergedDictionaries.FirstOrDefault(d => d is DarkTheme || d is LightTheme);

                //Remove current UIStyle
                if (styleRegisteredDictionary != null)
                    currentResourceDictionary.MergedDictionaries.Remove(styleRegisteredDictionary);


                // Register new UIStyle
                if (style == UIStyle.Light)
                {
                    currentResourceDictionary.MergedDictionaries.Add(new LightTheme());
                }
                else if (style == UIStyle.Dark)
                {
                    currentResourceDictionary.MergedDictionaries.Add(new DarkTheme());
                }

                // Signalled after the new dictionary is added, so subscribers that re-read the
                // style get the new value.
                _applicationUIStyleSubject.OnNext(Unit.Default);

                tcs.TrySetResult(true);
            });

            return tcs.Task;
        }
    }
}
