/*
 * Picks a theme colour for a diagnostic result or severity, with Application.Current as the
 * resource source. A result view model is first reduced to its Severity, and that severity then
 * selects a snackbar background colour. An empty partial content page bound to
 * DiagnosticRunnerViewModel is declared alongside.
 */
using ReactiveUI;
using Xamarin.Forms.Xaml;
using TalreRen.Forms.View.Base;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using TalreRen.Toolkit.XF.Extensions;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Extensions.Internals;
using System;
using System.Globalization;
using Presentation.Contract.Service.Diagnostic;
using Presentation.ViewModel.Diagnostic;

namespace TalreRen.Forms.View.Diagnostic
{
    public partial class DiagnosticRunnerContentPage : BaseContentPage<DiagnosticRunnerViewModel>
    {
    }

    public class SeverityToColorConverter : ValueConverterExtension, IValueConverter
    {
        #region Methods

        #region Public

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var resources = Application.Current;

            // Unwrapping lets a binding pass either the whole result or the bare severity.
            if (value is DiagnosticScenarioResultViewModel result)
            {
                value = result.Severity;
            }

            // Any other value, null included, skips the switch and gets the surface colour.
            if (value is Severity severity)
            {
                switch (severity)
                {
                    // Low shares the warning colour, so only Error and Critical read as failures.
                    case Severity.Low:
                        return resources.FromResources<Color>("WarningSnackbarBackgroundColor");

                    // Medium and High share Low's warning colour.
                    case Severity.Medium:
                    case Severity.High:
                        return resources.FromResources<Color>("WarningSnackbarBackgroundColor");

                    // Error and Critical both map to the error colour.
                    case Severity.Error:
                        return resources.FromResources<Color>("ErrorSnackbarBackgroundColor");

                    case Severity.Critical:
                        return resources.FromResources<Color>("ErrorSnackbarBackgroundColor");

                    // Any Severity value not listed above reads as success.
                    default:
                        return resources.FromResources<Color>("SuccessSnackbarBackgroundColor");
                }
            }

            return resources.FromResources<Color>("MDSurfaceColor");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion is one-way, so a TwoWay binding throws when writing back.
            throw new NotSupportedException();
        }

        #endregion Public

        #endregion Methods
    }
}
