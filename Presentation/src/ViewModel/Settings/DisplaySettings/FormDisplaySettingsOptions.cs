/*
 * Carries the optional form template passed to the preview request; Default() and From() without
 * an argument both give a null template, and the constructor is private, so instances come from
 * From().
 */
using Business.Contract.Model.Form;

namespace Presentation.ViewModel.Settings.DisplaySettings
{
    public struct FormDisplaySettingsOptions
    {
        FormDisplaySettingsOptions(
            IFormTemplate formTemplate)
        {
            FormTemplate = formTemplate;
        }

        public IFormTemplate FormTemplate { get; }

        public static FormDisplaySettingsOptions Default()
        {
            return From();
        }

        /// <summary>
        /// formTemplate defaults to null, so From() and Default() give the same result.
        /// </summary>
        public static FormDisplaySettingsOptions From(
            IFormTemplate formTemplate = null)
        {
            return new FormDisplaySettingsOptions(
                formTemplate);
        }
    }
}
