using Business.Contract.Model.Permission.Drawing;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.Converter.EnumConverter.Permission.Action
{
    #region DrawingPermissionAction
    internal class DrawingPermissionActionConverter : KeyValuePairEnumConverter<DrawingPermissionAction>
    {
        /// <summary>
        /// Drawings carry a single action; the key names the location being created, not a drawing
        /// action.
        /// </summary>
        public DrawingPermissionActionConverter() : base(new Dictionary<string, DrawingPermissionAction>()
        {
            {  "locationCreate",  DrawingPermissionAction.CreateLocation  },
        })
        {
        }
    }
    #endregion
}
