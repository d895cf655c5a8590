/*
 * Maps five resource names to interface types rather than enum values, so this class uses
 * KeyValuePairConverter<string, Type>. For example, "issue" yields typeof(IIssue) and "drawing"
 * yields typeof(IDrawing).
 */
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Common.Converter;
using System;
using System.Collections.Generic;

namespace Business.Model.Converter.EnumConverter.Permission
{
    #region PermissionResource
    internal class PermissionResourceConverter : KeyValuePairConverter<string, Type>
    {
        public PermissionResourceConverter() : base(new Dictionary<string, Type>()
        {
            {  "form",  typeof(IForm)  },
            {  "location",  typeof(ILocation)  },
            {  "drawing",  typeof(IDrawing)  },
            {  "issue",  typeof(IIssue)  },
            {  "process",  typeof(IProcess)  }
        })
        {
        }
    }
    #endregion
}
