/*
 * Passes the base converter a three-entry table from the lower-case strings creation, drawing and
 * location to IssueDisplayAttribute. Unlike the data input and scanning type tables, it has no
 * "unknown" key.
 */
using Business.Contract.Model.Issue.Field;
using Common.Converter.EnumConverter;
using System.Collections.Generic;

namespace Business.Model.EnumConverter.Issue.Field
{
    class IssueDisplayAttributeConverter : KeyValuePairEnumConverter<IssueDisplayAttribute>
    {
        public IssueDisplayAttributeConverter() : base(
            new Dictionary<string, IssueDisplayAttribute>()
            {
                {"creation", IssueDisplayAttribute.Creation},
                {"drawing", IssueDisplayAttribute.Drawing},
                {"location", IssueDisplayAttribute.Location}
            }
            )
        { }
    }
}
