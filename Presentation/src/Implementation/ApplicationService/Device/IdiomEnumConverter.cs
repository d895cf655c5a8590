using System.Collections.Generic;
using ApplicationService.Contract.Device;
using Common.Converter.EnumConverter;

namespace Presentation.Implementation.ApplicationService.Device
{
    /// <inheritdoc />
    public class IdiomEnumConverter : KeyValuePairEnumConverter<Idiom>
    {
        /// <inheritdoc />
        public IdiomEnumConverter()
            : base(new Dictionary<string, Idiom>
            {
                { nameof(Idiom.Phone), Idiom.Phone },
                { nameof(Idiom.Tablet), Idiom.Tablet }
            })
        {
        }
    }
}
