/*
 * Builds the data template for the launch pad's top-level feature list, where each entry becomes a
 * FeatureCollectionItemContentView bound to one feature item view model. The template reads
 * expansion state from an outside expander object. It reads list position from the FeatureItems
 * collection on a context holder's BindingContext. Row height comes from FindResource, which
 * checks the page's resources before the application's.
 */
using Presentation.ViewModel.Project.LaunchPad;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Core;
using System.Reactive.Disposables;
using System.Reactive.Threading.Tasks;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Helpers;
using VariableMultiValueConverter = Xamarin.CommunityToolkit.Converters.VariableMultiValueConverter;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Project.LaunchPad {
    public partial class ProjectLaunchPadContentPage : BaseContentPage<ProjectLaunchPadViewModel> {
        #region Templates

        /// <summary>
        /// Both arguments are binding sources; the expander supplies IsExpanded and the context
        /// holder supplies FeatureItems.
        /// </summary>
        private DataTemplate CreateFeatureListItemTemplate(object featureListItemExpander, object featureListContextHolder) {
            // The factory runs once for every item view the list creates, so each view gets its
            // own converter instances and bindings against that item's view model.
            return new DataTemplate(() => {
                var itemView = new FeatureCollectionItemContentView();

                itemView.SetBinding(BaseContentView<BaseFeatureItemViewModel>.ViewModelProperty, new Binding("."));
                // Items built here are always top-level; sub-items are not produced by this
                // template.
                itemView.SetValue(FeatureCollectionItemContentView.IsSubItemProperty, false);
                itemView.SetBinding(FeatureCollectionItemContentView.IsExpandedProperty, new Binding("IsExpanded", source: featureListItemExpander));
                // The resource must be a boxed double, or this unboxing cast throws while the item
                // is being created.
                itemView.HeightRequest = (double)FindResource("ListFeatureItemHeight");

                // The converters run in order: a SubItems list with three entries gives false from
                // the emptiness check, which then maps to 1.
                var subItemsSelectorConverter = new MultiConverter {
                    new ListIsNullOrEmptyConverter(),
                    new BoolToObjectConverter { TrueObject = 0, FalseObject = 1 }
                };

                // The first binding yields a selector index: 0 when the item's SubItems
                // is null or empty, 1 otherwise, and "0" while that binding cannot resolve.
                // BindingSelectorConverter uses it to choose one of the remaining bindings, so an
                // item without sub-items runs FeatureCommand and an item with sub-items gets a
                // null command and is left to the expander.
                itemView.SetBinding(FeatureCollectionItemContentView.OnClickCommandProperty, new MultiBinding {
                    Converter = new BindingSelectorConverter(),
                    Bindings = {
                        new Binding("SubItems", converter: subItemsSelectorConverter) { FallbackValue = "0" },
                        new Binding("FeatureCommand"),
                        new Binding(".", converter: new StaticValueConverter { Value = null })
                    }
                });

                // The item itself and the whole FeatureItems collection are passed together, so
                // the converter can locate the item within that collection.
                itemView.SetBinding(FeatureCollectionItemContentView.IsFirstOfTheListProperty, new MultiBinding {
                    Converter = new IsFirstElementMultiValueConverter(),
                    Bindings = {
                        new Binding("."),
                        new Binding("BindingContext.FeatureItems", source: featureListContextHolder)
                    }
                });

                // The outer All condition marks an item as last only when it is last in
                // FeatureItems and also passes the inner check, so a last item that is expanded
                // and has two sub-items gets false.
                itemView.SetBinding(FeatureCollectionItemContentView.IsLastOfTheListProperty, new MultiBinding {
                    Converter = new VariableMultiValueConverter { ConditionType = MultiBindingCondition.All },
                    Bindings = {
                        new MultiBinding {
                            // The inner check passes when the expander is collapsed or when the
                            // item has no sub-items.
                            Converter = new VariableMultiValueConverter { ConditionType = MultiBindingCondition.Any },
                            Bindings = {
                                new Binding("IsExpanded", converter: new InvertedBoolConverter(), source: featureListItemExpander),
                                new Binding("SubItems", converter: new IsNullOrEmptyConverter())
                            }
                        },
                        new MultiBinding {
                            Converter = new IsLastElementMultiValueConverter(),
                            Bindings = {
                                new Binding("."),
                                new Binding("BindingContext.FeatureItems", source: featureListContextHolder)
                            }
                        }
                    }
                });

                return itemView;
            });
        }

        /// <summary>
        /// Returns the value from the page's own dictionary first, so a page-level entry takes
        /// precedence over an application-wide entry with the same key.
        /// </summary>
        private object FindResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return value;
            }
            // Reached when the page has no resource dictionary or its dictionary lacks the key.
            return Application.Current.Resources.Get(key);
        }

        #endregion
    }
}
