/*
 * Holds the single string value of one checkbox option, exposed through its contract interface.
 */
using System.Reactive.Linq;
using Business.Contract.Model.Issue.Field;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field
{
    class CheckboxFieldTemplateOptionsElement : ICheckboxFieldTemplateOptionsElement
    {
        public string Value { get; set; }
    }
}
