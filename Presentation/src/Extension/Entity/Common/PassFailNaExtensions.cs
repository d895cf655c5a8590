/*
 * Translates the pass/fail/NA result between the business-model enum and the view-model enum, and
 * steps the view-model value through a toggle cycle. Both conversions match Pass, Fail, NA and
 * None by member name, so a named value round-trips unchanged. Anything else becomes Unknown.
 */
namespace Presentation.Extension.Entity.Common
{
    public static class PassFailNaExtensions
    {
        /// <summary>
        /// Mapping is by name, not by numeric value, so the two enums may order their members
        /// differently without breaking this conversion.
        /// </summary>
        public static ViewModel.Common.PassFailNa ToPresentationEnumType(this Business.Contract.Model.Common.PassFailNa passFailNa)
        {
            switch (passFailNa)
            {
                case Business.Contract.Model.Common.PassFailNa.Pass:
                    return ViewModel.Common.PassFailNa.Pass;
                case Business.Contract.Model.Common.PassFailNa.Fail:
                    return ViewModel.Common.PassFailNa.Fail;
                case Business.Contract.Model.Common.PassFailNa.NA:
                    return ViewModel.Common.PassFailNa.NA;
                case Business.Contract.Model.Common.PassFailNa.None:
                    return ViewModel.Common.PassFailNa.None;
                // Reached by the business Unknown and by any undefined value cast into the enum.
                default:
                    return ViewModel.Common.PassFailNa.Unknown;
            }
        }

        /// <summary>
        /// Advances through the fixed cycle Pass, Fail, NA, None and back to Pass. For example,
        /// four calls starting from Pass return to Pass. Unknown sits outside the cycle and leads
        /// to Pass, so this method never returns Unknown.
        /// </summary>
        public static ViewModel.Common.PassFailNa GetNextValue(this ViewModel.Common.PassFailNa passFailNa)
        {
            switch (passFailNa)
            {
                case ViewModel.Common.PassFailNa.Pass:
                    // Pass -> Fail
                    return ViewModel.Common.PassFailNa.Fail;
                case ViewModel.Common.PassFailNa.Fail:
                    // Fail -> NA
                    return ViewModel.Common.PassFailNa.NA;
                case ViewModel.Common.PassFailNa.NA:
                    // NA -> None
                    return ViewModel.Common.PassFailNa.None;
                default:
                    // None, Unknown -> Pass
                    return ViewModel.Common.PassFailNa.Pass;
            }
        }

        /// <summary>
        /// Inverse of ToPresentationEnumType. Each named member maps to the business member of the
        /// same name, and view-model Unknown or any undefined cast value becomes business Unknown.
        /// </summary>
        public static Business.Contract.Model.Common.PassFailNa ToBusinessEnumType(this ViewModel.Common.PassFailNa passFailNa)
        {
            switch (passFailNa)
            {
                case ViewModel.Common.PassFailNa.Pass:
                    return Business.Contract.Model.Common.PassFailNa.Pass;
                case ViewModel.Common.PassFailNa.Fail:
                    return Business.Contract.Model.Common.PassFailNa.Fail;
                case ViewModel.Common.PassFailNa.NA:
                    return Business.Contract.Model.Common.PassFailNa.NA;
                case ViewModel.Common.PassFailNa.None:
                    return Business.Contract.Model.Common.PassFailNa.None;
                default:
                    return Business.Contract.Model.Common.PassFailNa.Unknown;
            }
        }
    }
}
