/*
 * Renders a form template for log output from its Id, Code and Title.
 */
namespace Presentation.Extension.Entity.Form
{
    using System.Collections.Generic;
    using System.Linq;

    using Business.Contract.Model.Form;

    public static class FormTemplateExtensions
    {
        public static string ToLogString(this IFormTemplate formTemplate)
        {
            // A null template logs as the text "null".
            if (formTemplate == null)
            {
                return "null";
            }

            var result = new Dictionary<string, string>()
                             {
                                 { nameof(formTemplate.Id), formTemplate.Id },
                                 { nameof(formTemplate.Code), formTemplate.Code },
                                 { nameof(formTemplate.Title), formTemplate.Title }
                             };
            
            // Produces "[Key:Value,...]" in the dictionary's enumeration order. For example, Id
            // "1", Code "F", Title "T" gives "[Id:1,Code:F,Title:T]", and a null value leaves an
            // empty slot such as "Code:".
            return "[" + string.Join(",", result.Select(x => x.Key + ":" + x.Value)) + "]";
        }
    }

}
