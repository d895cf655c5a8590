/*
 * Maps pass, fail and n/a result text to PassFailNa.
 */
using System.Collections.Generic;
using Business.Contract.Model.Common;
using Common.Converter.EnumConverter;

namespace Business.Model.Converter.EnumConverter.Common
{
    public class PassFailNaConverter : KeyValuePairEnumConverter<PassFailNa>
    {
        /// <summary>
        /// The empty-string key gives None, which is kept apart from Unknown, the value passed to
        /// the base as the second argument.
        /// </summary>
        public PassFailNaConverter() : base(new Dictionary<string, PassFailNa>
        {
            { "pass", PassFailNa.Pass},
            { "fail", PassFailNa.Fail},
            { "na", PassFailNa.NA},
            { "", PassFailNa.None }
        }, PassFailNa.Unknown)
        { }

    }
}
