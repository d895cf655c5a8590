/*
 * Kinds of field a field-data filter can target; Unknown comes first, so it is the default value.
 */
namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData
{
    public enum FieldType
    {
        Unknown,
        LinkedCheckbox,
        Checkbox,
        Date,
        DateTime,
        Decimal,
        Drawing,
        Image,
        Integer,
        Link,
        List,
        Location,
        PassFailNa,
        Signature,
        Text,
        Time,
        UserList,
        TeamList,
    }
}
