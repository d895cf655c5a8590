/*
 * Lists fixed options a permission action can carry. There is one value.
 */
namespace Business.Contract.Service.Permission.Issue
{
    public enum ActionStaticOption
    {
        RequiresMandatoryFieldsFilled
    }
}
