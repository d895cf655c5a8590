/*
 * Lists the dynamic data formats; Json is the only member and so is also the default.
 */
namespace Business.Contract.Model
{
    public enum DynamicDataType
    {
        Json
    }
}
