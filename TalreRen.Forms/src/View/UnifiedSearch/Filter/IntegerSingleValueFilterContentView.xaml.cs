/*
 * Connects a nullable integer filter value on the view model to an input-chip control through a
 * single-value adapter. InitUi builds the adapter from a getter that wraps ViewModel.Value in an
 * IntWrapper (or returns null), a setter that writes the unwrapped value back, and a signal raised
 * on each ViewModel.Value change. The adapter is disposed along with the view's disposables. A
 * converter turns typed text into an IntWrapper.
 */
using System;
using System.Globalization;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Presentation.ViewModel.UnifiedSearch.Filter;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.Filter
{
    [XamlCompilation( XamlCompilationOptions.Compile )]
    public partial class IntegerSingleValueFilterContentView : BaseContentView< IntegerSingleValueFilterViewModel >
    {
        #region Public
        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public IntegerSingleValueFilterContentView()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods
        #region Helpers
        /// <summary>
        /// Init UI components.
        /// </summary>
        /// <param name="disposables">The disposables</param>
        protected override void InitUi( CompositeDisposable disposables )
        {
            base.InitUi( disposables );

            // The change stream maps each ViewModel.Value change to Unit, so the adapter is told
            // to refresh without receiving the value itself.
            SingleValueAdapter = new InputChipSingleValueAdapter< IntWrapper >( 
                    () => { return ( ViewModel?.Value == null ) ? null : new IntWrapper { Value = ViewModel.Value }; }, 
                    v => ViewModel.Value = v?.Value,
                    this.WhenAnyValue( x => x.ViewModel.Value ).Select( _ => Unit.Default ) )
                .DisposeWith( disposables );
        }
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// The int wrapper class.
        /// </summary>
        public class IntWrapper
        {
            public int? Value { get; set; }

            public override bool Equals( object? obj )
            {
                // Two wrappers compare through Nullable<int>.Equals, so two empty wrappers are
                // equal.
                if ( obj is IntWrapper other )
                    return Value.Equals( other.Value );

                // A boxed int matches only when this wrapper holds that same number; an empty
                // wrapper never equals any int.
                if ( obj is int i )
                    return Value.HasValue && ( Value.Value == i );

                return false;
            }

            public override int GetHashCode()
            {
                // The hash depends only on Value, so wrappers that are equal to each other hash
                // alike.
                return HashCode.Combine( Value );
            }
        }

        /// <summary>
        /// The selected item container as a model data.
        /// </summary>
        [Reactive]
        public InputChipSingleValueAdapter< IntWrapper >? SingleValueAdapter { get; private set; }
        #endregion
        #endregion

        public class TextToIntWrapperConverter : IValueConverter
        {
            public object? Convert( object? value, Type targetType, object? parameter, CultureInfo culture )
            {
                // Parsing "42" gives a wrapper holding 42, while "abc", empty text or null give
                // null.
                if ( int.TryParse( value?.ToString(), out var result ) )
                    return new IntegerSingleValueFilterContentView.IntWrapper { Value = result };
                return null;
            }

            public object? ConvertBack( object? value, Type targetType, object? parameter, CultureInfo culture )
            {
                // The converter works in one direction only.
                throw new NotSupportedException();
            }
        }
    }
}
