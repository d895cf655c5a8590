/*
 * Wraps another UI style service and passes its reads straight through; on a style change it also
 * applies and stores the matching Android theme.
 */
using System.Threading.Tasks;
using Common.Extension;
using TalreRen.Forms.Droid.Helper;
using ApplicationService.Contract.UI;

namespace TalreRen.Forms.Droid.Implementation.ApplicationService.UI
{
    public class ApplicationUIStyleServiceDecorator : IApplicationUIStyleService
    {
        private readonly IApplicationUIStyleService _innerService;

        public ApplicationUIStyleServiceDecorator(IApplicationUIStyleService innerService)
        {
            innerService.AssertNotNull(nameof(innerService));
            _innerService = innerService;
        }

        public UIStyle CurrentApplicationUIStyle => _innerService.CurrentApplicationUIStyle;

        public System.IObservable<UIStyle> ApplicationUIStyle => _innerService.ApplicationUIStyle;


        public async Task<bool> SetApplicationUIStyleAsync(UIStyle style)
        {
            // The && short-circuits, so the theme changes only if the inner service succeeds. The
            // result is true only when both steps succeed. A null MainActivity.Instance makes
            // ThemeHelper return false after the inner service has already accepted the style.
            return await _innerService.SetApplicationUIStyleAsync(style)
                && await ThemeHelper.Instance.SetThemeAsync(style, MainActivity.Instance);
        }
    }
}
