/*
 * Builds, once per instance, a fixed catalogue of industries, each paired with the use cases
 * offered for a demo request. The catalogue is exposed as groupings keyed by industry. Every entry
 * carries a literal RawValue and a DisplayName taken from the Strings resources, and the two
 * private classes at the end hold that pair behind the view model's interfaces. The catalogue
 * holds five industries with twenty-four use cases in all. The order of groups and of use cases
 * within each group is the order written here.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Collection;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Demo;

namespace Presentation.Implementation.Presentation.ViewModel.Demo
{
    /// <summary>
    /// There is no input and no dependency to inject. Every instance builds an equal but separate
    /// catalogue.
    /// </summary>
    public class RequestForDemoUseCaseProvider
    {
        /// <summary>
        /// This is assigned once in the constructor and then only read. It is a List underneath, so
        /// enumeration order is stable and repeated enumeration gives the same items.
        /// </summary>
        private readonly IEnumerable<IGrouping<RequestForDemoViewModel.IIndustry, RequestForDemoViewModel.IUseCase>> _groupedUseCases;

        /// <summary>
        /// The DisplayName values are read from Strings when the constructor runs and are stored as
        /// plain strings. A resource change after construction, such as a different culture, does
        /// not show up in an instance that already exists.
        /// </summary>
        public RequestForDemoUseCaseProvider()
        {
            // Each group is a Grouping filled through object initializers with an industry Key and
            // its use-case Values, so the result can be consumed like LINQ GroupBy output without
            // running any grouping.
            _groupedUseCases = new List<IGrouping<RequestForDemoViewModel.IIndustry, RequestForDemoViewModel.IUseCase>>
            {
                new Grouping<RequestForDemoViewModel.IIndustry, RequestForDemoViewModel.IUseCase>()
                {
                    // The industry RawValue is a fixed English literal, while DisplayName comes
                    // from the resources. Anything that compares or sends industries should
                    // therefore use RawValue rather than the display text.
                    Key = new Industry
                    {
                        RawValue = "Construction",
                        DisplayName = Strings.RequestForDemoConstructionIndustryTitle
                    },
                    Values = new List<RequestForDemoViewModel.IUseCase>()
                    {
                        new UseCase
                        {
                            // The first group holds five use cases. The same five RawValues, in
                            // the same order, appear again under Infrastructure and Shipbuilding,
                            // but each of those entries points to its own per-industry resource
                            // for DisplayName.
                            RawValue = "Quality Assurance",
                            DisplayName = Strings.RequestForDemoConstructionIndustryQualityAssuranceUseCaseTitle
                        },
                        new UseCase
                        {
                            RawValue = "Handover",
                            DisplayName = Strings.RequestForDemoConstructionIndustryHandoverUseCaseTitle
                        },
                        new UseCase
                        {
                            RawValue = "Health & Safety",
                            DisplayName = Strings.RequestForDemoConstructionIndustryHealthAndSafetyUseCaseTitle
                        },
                        new UseCase
                        {
                            RawValue = "Site Diary",
                            DisplayName = Strings.RequestForDemoConstructionIndustrySiteDiaryUseCaseTitle
                        },
                        new UseCase
                        {
                            RawValue = "Test & Commissioning",
                            DisplayName = Strings.RequestForDemoConstructionIndustryTestAndCommissioningUseCaseTitle
                        }
                    }
                },
                new Grouping<RequestForDemoViewModel.IIndustry, RequestForDemoViewModel.IUseCase>()
                {
                    Key = new Industry
                    {
                        RawValue = "Facility Management",
                        DisplayName = Strings.RequestForDemoFacilityManagementIndustryTitle
                    },
                    Values = new List<RequestForDemoViewModel.IUseCase>()
                    {
                        new UseCase
                        {
                            // Facility Management is the smallest group with three use cases. Two
                            // of its RawValues, Maintenance and Document Registry, recur under
                            // Manufacturing.
                            RawValue = "Maintenance",
                            DisplayName = Strings.RequestForDemoFacilityManagementIndustryMaintenanceUseCaseTitle
                        },
                        new UseCase()
                        {
                            RawValue = "Document Registry",
                            DisplayName = Strings.RequestForDemoFacilityManagementIndustryDocumentRegistryUseCaseTitle
                        },
                        new UseCase()
                        {
                            RawValue = "Asset Management",
                            DisplayName = Strings.RequestForDemoFacilityManagementIndustryAssetManagementUseCaseTitle
                        }
                    }
                },
                new Grouping<RequestForDemoViewModel.IIndustry, RequestForDemoViewModel.IUseCase>()
                {
                    Key = new Industry
                    {
                        RawValue = "Infrastructure",
                        DisplayName = Strings.RequestForDemoInfrastructureIndustryTitle
                    },
                    Values = new List<RequestForDemoViewModel.IUseCase>()
                    {
                        new UseCase()
                        {
                            // This group repeats the Construction RawValues, so RawValue is unique
                            // only within a group. Telling one entry apart from another needs both
                            // the industry and the use case.
                            RawValue = "Quality Assurance",
                            DisplayName = Strings.RequestForDemoInfrastructureIndustryQualityAssuranceUseCaseTitle
                        },
                        new UseCase()
                        {
                            RawValue = "Handover",
                            DisplayName = Strings.RequestForDemoInfrastructureIndustryHandoverUseCaseTitle
                        },
                        new UseCase()
                        {
                            RawValue = "Health & Safety",
                            DisplayName = Strings.RequestForDemoInfrastructureIndustryHealthAndSafetyUseCaseTitle
                        },
                        new UseCase()
                        {
                            RawValue = "Site Diary",
                            DisplayName = Strings.RequestForDemoInfrastructureIndustrySiteDiaryUseCaseTitle
                        },
                        new UseCase()
                        {
                            RawValue = "Test & Commissioning",
                            DisplayName = Strings.RequestForDemoInfrastructureIndustryTestAndCommissioningUseCaseTitle
                        }
                    }
                },
                new Grouping<RequestForDemoViewModel.IIndustry, RequestForDemoViewModel.IUseCase>()
                {
                    Key = new Industry
                    {
                        RawValue = "Manufacturing",
                        DisplayName = Strings.RequestForDemoManufacturingIndustryTitle
                    },
                    Values = new List<RequestForDemoViewModel.IUseCase>()
                    {
                        new UseCase()
                        {
                            // Manufacturing is the largest group with six use cases, and it is the
                            // only group with a GMP entry and an equipment and material registry
                            // entry.
                            RawValue = "Quality Assurance",
                            DisplayName = Strings.RequestForDemoManufacturingIndustryQualityAssuranceUseCaseTitle
                        },
                        new UseCase()
                        {
                            RawValue = "GMP (Good Manufacturing Practice)",
                            DisplayName = Strings.RequestForDemoManufacturingIndustryGMPUseCaseTitle
                        },
                        new UseCase()
                        {
                            RawValue = "Health & Safety",
                            DisplayName = Strings.RequestForDemoManufacturingIndustryHealthAndSafetyUseCaseTitle
                        },
                        new UseCase()
                        {
                            RawValue = "Equipment & Material Registry",
                            DisplayName = Strings.RequestForDemoManufacturingIndustryEquipmentAndMaterialRegistryUseCaseTitle
                        },
                        new UseCase()
                        {
                            RawValue = "Maintenance",
                            DisplayName = Strings.RequestForDemoManufacturingIndustryMaintenanceUseCaseTitle
                        },
                        new UseCase()
                        {
                            RawValue = "Document Registry",
                            DisplayName = Strings.RequestForDemoManufacturingIndustryDocumentRegistryUseCaseTitle
                        }
                    }
                },
                new Grouping<RequestForDemoViewModel.IIndustry, RequestForDemoViewModel.IUseCase>()
                {
                    Key = new Industry
                    {
                        RawValue = "Shipbuilding",
                        DisplayName = Strings.RequestForDemoShipbuildingIndustryTitle
                    },
                    Values = new List<RequestForDemoViewModel.IUseCase>()
                    {
                        new UseCase()
                        {
                            // The last group again reuses the five Construction RawValues with its
                            // own resource keys. Within every group, all RawValues are distinct.
                            RawValue = "Quality Assurance",
                            DisplayName = Strings.RequestForDemoShipbuildingIndustryQualityAssuranceUseCaseTitle
                        },
                        new UseCase()
                        {
                            RawValue = "Handover",
                            DisplayName = Strings.RequestForDemoShipbuildingIndustryHandoverUseCaseTitle
                        },
                        new UseCase()
                        {
                            RawValue = "Health & Safety",
                            DisplayName = Strings.RequestForDemoShipbuildingIndustryHealthAndSafetyUseCaseTitle
                        },
                        new UseCase()
                        {
                            RawValue = "Site Diary",
                            DisplayName = Strings.RequestForDemoShipbuildingIndustrySiteDiaryUseCaseTitle
                        },
                        new UseCase()
                        {
                            RawValue = "Test & Commissioning",
                            DisplayName = Strings.RequestForDemoShipbuildingIndustryTestAndCommissioningUseCaseTitle
                        }
                    }
                }
            };
        }

        /// <summary>
        /// This returns the same list instance on every call, typed as IEnumerable, so consumers
        /// get the groups in constructor order.
        /// </summary>
        public IEnumerable<IGrouping<RequestForDemoViewModel.IIndustry, RequestForDemoViewModel.IUseCase>> GroupedUseCases => _groupedUseCases;

        /// <summary>
        /// The class is private, so only this provider can create instances. Outside code sees only
        /// the IIndustry interface, even though the setters are public.
        /// </summary>
        private class Industry : RequestForDemoViewModel.IIndustry
        {
            /// <summary>
            /// RawValue is the literal from the constructor. DisplayName is the resource text as it
            /// was read at construction.
            /// </summary>
            public string RawValue { get; set; }
            public string DisplayName { get; set; }
        }

        /// <summary>
        /// This mirrors Industry for IUseCase. Its instances exist only inside the grouping Values
        /// lists built above.
        /// </summary>
        private class UseCase : RequestForDemoViewModel.IUseCase
        {
            /// <summary>
            /// The RawValue literals here may contain spaces, ampersands and parentheses, for
            /// example "Health &amp; Safety".
            /// </summary>
            public string RawValue { get; set; }
            public string DisplayName { get; set; }
        }
    }
}
