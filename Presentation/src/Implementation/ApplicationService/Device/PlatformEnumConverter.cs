using System.Collections.Generic;
using ApplicationService.Contract.Device;
using Common.Converter.EnumConverter;

namespace Presentation.Implementation.ApplicationService.Device
{
    /// <inheritdoc />
    public class PlatformEnumConverter : KeyValuePairEnumConverter<Platform>
    {
        /// <inheritdoc />
        public PlatformEnumConverter()
            : base(new Dictionary<string, Platform>
            {
                { nameof(Platform.Android), Platform.Android },
                { nameof(Platform.Ios), Platform.Ios }
            })
        {
        }
    }
}
