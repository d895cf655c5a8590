/*
 * Selects a master or dependent list source; Master is the enum's default, zero value.
 */
namespace Business.Contract.Model.Issue.Field
{
    public enum ListFieldTemplateSourceType
    {
        Master,
        Dependent
    }
}
