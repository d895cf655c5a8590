/*
 * Turns search field-data operators into display items, each with a localized title and a
 * font-based icon. FieldDataOperatorFontBasedIconConverter maps each operator to a Material Design
 * Icons glyph code. FieldDataOperatorResolver is given such a converter and uses it whenever it
 * builds an operator view model. From a field's type it yields grouped lists of the operators that
 * type supports, or picks the one operator to select by default. The resolver keeps no state
 * besides the converter, so its methods can be called in any order.
 */
using Presentation.Contract.Icon;
using Presentation.Icon;
using Presentation.Resources.i18n;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common.Contract.Converter;
using Common.Extension;

namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.FieldData
{
    /// <summary>
    /// Maps an operator to its icon by passing an "mdi-" code to
    /// MaterialDesignIconsHelper.FromCode; a new icon is requested on every call.
    /// </summary>
    public class FieldDataOperatorFontBasedIconConverter : IConverter<FieldDataOperator, IFontBasedIcon>
    {
        public IFontBasedIcon Convert(FieldDataOperator fieldDataOperator)
        {
            switch (fieldDataOperator)
            {
                case FieldDataOperator.Empty:
                {
                    return MaterialDesignIconsHelper.FromCode("mdi-pencil-off");
                }

                case FieldDataOperator.NotEmpty:
                {
                    return MaterialDesignIconsHelper.FromCode("mdi-pencil");
                }

                case FieldDataOperator.Equal:
                {
                    return MaterialDesignIconsHelper.FromCode("mdi-equal");
                }

                case FieldDataOperator.GreaterThan:
                {
                    return MaterialDesignIconsHelper.FromCode("mdi-greater-than");
                }

                case FieldDataOperator.GreaterThanOrEqual:
                {
                    return MaterialDesignIconsHelper.FromCode("mdi-greater-than-or-equal");
                }

                case FieldDataOperator.LessThan:
                {
                    return MaterialDesignIconsHelper.FromCode("mdi-less-than");
                }

                case FieldDataOperator.LessThanOrEqual:
                {
                    return MaterialDesignIconsHelper.FromCode("mdi-less-than-or-equal");
                }

                case FieldDataOperator.Contain:
                {
                    return MaterialDesignIconsHelper.FromCode("mdi-contain");
                }

                // An operator value without a case here gets no icon, and null is passed on to
                // whatever built the view model.
                default:
                    return null;

            }
        }

    }

    /// <summary>
    /// Builds the operator view models that the search filter offers for a field, choosing which
    /// operators apply from the field's FieldType.
    /// </summary>
    public class FieldDataOperatorResolver 
    {
        /// <summary>
        /// Injected converter that supplies the icon for every view model this class builds.
        /// </summary>
        private readonly IConverter<FieldDataOperator, IFontBasedIcon> _fieldDataOperatorIconResolver;

        public FieldDataOperatorResolver(IConverter<FieldDataOperator, IFontBasedIcon> fieldDataOperatorIconResolver)
        {
            // Checked before storing, so a missing converter fails at construction rather than at
            // the first icon lookup.
            fieldDataOperatorIconResolver.AssertNotNull(nameof(fieldDataOperatorIconResolver));
            _fieldDataOperatorIconResolver = fieldDataOperatorIconResolver;
        }

        /// <summary>
        /// Lazily yields one or two groups, building new view models on each enumeration. The first
        /// group, Empty and NotEmpty, is yielded for every type. The three type sets below do not
        /// overlap, so at most one value group follows. For Integer the result is [Empty, NotEmpty]
        /// then [LessThan, LessThanOrEqual, Equal, GreaterThanOrEqual, GreaterThan]. Types in none
        /// of the sets, such as Image, Link, Signature and Unknown, get only the first group.
        /// </summary>
        public IEnumerable<IGrouping<string, FieldDataOperatorViewModel>> ResolveFieldDataOperators(FieldType fieldType)
        {
            yield return new global::Common.Collection.Grouping<string, FieldDataOperatorViewModel>()
            {
                Key = Strings.UnifiedSearchFieldDataOperatorCompletionGroupTitle,
                Values = new FieldDataOperatorViewModel[]
                {
                    BuildFieldDataOperatorViewModel(FieldDataOperator.Empty),
                    BuildFieldDataOperatorViewModel(FieldDataOperator.NotEmpty)
                }
            };

            // Text-like and list-like types compare by containment or equality; Contain is listed
            // first.
            if (fieldType == FieldType.Text ||
               fieldType == FieldType.Drawing ||
               fieldType == FieldType.Location ||
               fieldType == FieldType.List ||
               fieldType == FieldType.LinkedCheckbox)
            {
                yield return new global::Common.Collection.Grouping<string, FieldDataOperatorViewModel>()
                {
                    Key = Strings.UnifiedSearchFieldDataOperatorValueGroupTitle,
                    Values = new FieldDataOperatorViewModel[]
                    {
                        BuildFieldDataOperatorViewModel(FieldDataOperator.Contain),
                        BuildFieldDataOperatorViewModel(FieldDataOperator.Equal),
                    }
                };
            }

            // Ordered types get the full comparison set, listed from less-than up to greater-than.
            if (fieldType == FieldType.Integer ||
                fieldType == FieldType.Decimal ||
                fieldType == FieldType.Date ||
                fieldType == FieldType.Time ||
                fieldType == FieldType.DateTime)
            {
                yield return new global::Common.Collection.Grouping<string, FieldDataOperatorViewModel>()
                {
                    Key = Strings.UnifiedSearchFieldDataOperatorValueGroupTitle,
                    Values = new FieldDataOperatorViewModel[]
                    {
                        BuildFieldDataOperatorViewModel(FieldDataOperator.LessThan),
                        BuildFieldDataOperatorViewModel(FieldDataOperator.LessThanOrEqual),
                        BuildFieldDataOperatorViewModel(FieldDataOperator.Equal),
                        BuildFieldDataOperatorViewModel(FieldDataOperator.GreaterThanOrEqual),
                        BuildFieldDataOperatorViewModel(FieldDataOperator.GreaterThan)
                    }
                };
            }

            // These types offer only equality as a value comparison.
            if (fieldType == FieldType.PassFailNa ||
               fieldType == FieldType.Checkbox ||
               fieldType == FieldType.UserList ||
               fieldType == FieldType.TeamList)
            {
                yield return new global::Common.Collection.Grouping<string, FieldDataOperatorViewModel>()
                {
                    Key = Strings.UnifiedSearchFieldDataOperatorValueGroupTitle,
                    Values = new FieldDataOperatorViewModel[]
                    {
                        BuildFieldDataOperatorViewModel(FieldDataOperator.Equal),
                    }
                };
            }
        }

        /// <summary>
        /// Picks the operator to preselect, always one the groups above offer for the same type:
        /// Contain for Drawing, Location and Text, Equal for the other types that have a value
        /// group.
        /// </summary>
        public FieldDataOperatorViewModel ResolveDefaultFieldDataOperators(FieldType fieldType)
        {
            switch (fieldType)
            {
                case FieldType.Drawing:
                case FieldType.Location:
                case FieldType.Text:
                    return BuildFieldDataOperatorViewModel(FieldDataOperator.Contain);

                case FieldType.LinkedCheckbox:
                case FieldType.Checkbox:
                case FieldType.Date:
                case FieldType.DateTime:
                case FieldType.Decimal:
                case FieldType.Integer:
                case FieldType.List:
                case FieldType.PassFailNa:
                case FieldType.Time:
                case FieldType.UserList:
                case FieldType.TeamList:
                    return BuildFieldDataOperatorViewModel(FieldDataOperator.Equal);

                // Image, Link, Signature, Unknown and any other unlisted type fall back to
                // NotEmpty, the only group they get beyond Empty.
                default:
                    return BuildFieldDataOperatorViewModel(FieldDataOperator.NotEmpty);
            }
        }

        /// <summary>
        /// Looks up the localized title for the operator, then hands it to the private overload,
        /// which adds the icon.
        /// </summary>
        public FieldDataOperatorViewModel BuildFieldDataOperatorViewModel(FieldDataOperator fieldDataOperator)
        {
            // Stays null if the operator has no case below, and is passed on as null.
            string title = null;

            switch (fieldDataOperator)
            {
                case FieldDataOperator.Empty:
                {
                    title = Strings.UnifiedSearchFieldDataOperatorEmptyTitle;
                    break;
                }

                case FieldDataOperator.NotEmpty:
                {
                    title = Strings.UnifiedSearchFieldDataOperatorNotEmptyTitle;
                    break;
                }

                case FieldDataOperator.Equal:
                {
                    title = Strings.UnifiedSearchFieldDataOperatorEqualTitle;
                    break;
                }

                case FieldDataOperator.GreaterThan:
                {
                    title = Strings.UnifiedSearchFieldDataOperatorGreaterThanTitle;
                    break;
                }

                case FieldDataOperator.GreaterThanOrEqual:
                {
                    title = Strings.UnifiedSearchFieldDataOperatorGreaterThanOrEqualTitle;
                    break;
                }

                case FieldDataOperator.LessThan:
                {
                    title = Strings.UnifiedSearchFieldDataOperatorLessThanTitle;
                    break;
                }

                case FieldDataOperator.LessThanOrEqual:
                {
                    title = Strings.UnifiedSearchFieldDataOperatorLessThanOrEqualTitle;
                    break;
                }

                case FieldDataOperator.Contain:
                {
                    title = Strings.UnifiedSearchFieldDataOperatorContainTitle;
                    break;
                }
            }

            return BuildFieldDataOperatorViewModel(title, fieldDataOperator);
        }


        /// <summary>
        /// Assembles the view model, passing the enum name (for example "GreaterThanOrEqual") as
        /// its first argument, then the title, the converter's icon (possibly null) and the
        /// operator itself.
        /// </summary>
        private FieldDataOperatorViewModel BuildFieldDataOperatorViewModel(string title, FieldDataOperator fieldDataOperator)
        {
            return new FieldDataOperatorViewModel(
                fieldDataOperator.ToString(),
                title,
                _fieldDataOperatorIconResolver.Convert(fieldDataOperator),
                fieldDataOperator);
        }
    }
}
