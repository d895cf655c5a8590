using Business.Contract.Model.Permission.Drawing;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.Converter.EnumConverter.Permission.Action
{
    #region DrawingPermissionAction
    internal class DrawingPermissionActionConverter : KeyValuePairEnumConverter<DrawingPermissionAction>
    {
        /// <summary>
        /// These actions live on a drawing but name what gets created there: "locationCreate" becomes
        /// CreateLocation, "quickAddCreate" CreateQuickAdd.
        /// </summary>
        public DrawingPermissionActionConverter() : base(new Dictionary<string, DrawingPermissionAction>()
        {
            {  "locationCreate",  DrawingPermissionAction.CreateLocation  },
            {  "quickAddCreate",  DrawingPermissionAction.CreateQuickAdd  }
        })
        {
        }
    }
    #endregion
}
