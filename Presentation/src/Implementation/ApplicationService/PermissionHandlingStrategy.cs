/*
 * Two-value option, Silent or PromptAppSettingsRedirection; Silent is the default value.
 */
namespace Presentation.Implementation.ApplicationService
{
    public enum PermissionHandlingStrategy
    {
        Silent,
        PromptAppSettingsRedirection
    }
}
