/*
 * Converts a data value into a DTO, given the project context.
 */
namespace Business.Model.Converter.DataDTOConverter
{
    internal interface IDataDTOConverter<TData, TDTO>
    {
        TDTO ConvertDataToDTO(Context.Project.IProjectContext projectContext, TData data);
    }
}
