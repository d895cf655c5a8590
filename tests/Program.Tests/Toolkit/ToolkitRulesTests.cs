/*
 * Tests for toolkit converters, composite commands, a binding markup extension, a list-tap
 * behaviour, autocomplete filtering and the colour snapshot of material inputs. Each test builds
 * the component directly, calls it the way Forms would, and checks the result. Tests that rely on
 * bindings call Headless.Init first. Parallel runs are turned off for the whole assembly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Core;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Enums;
using TalreRen.Toolkit.XF.Extensions.Views;
using TalreRen.Toolkit.XF.Markups;
using Xamarin.Forms;
using Xamarin.Forms.Headless;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using Xunit;

// Forms keeps one current application and platform for the whole process: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests.Toolkit
{
    /// <summary>
    /// The toolkit's rules: range and selector converters, composite commands, autocomplete
    /// filtering and the colour snapshot of material text inputs.
    /// </summary>
    public class ToolkitRulesTests
    {
        /// <summary>
        /// Keeps the last suggestion list it was given. Its events exist only to satisfy the
        /// interface and are never raised here.
        /// </summary>
        private class SuggestionView : IAutocompleteSuggestionView
        {
            public event EventHandler ShouldHideSuggestions;
            public event EventHandler<object> ItemSelected;
            public View View => null;
            public List<object> Shown { get; private set; }
            public void UpdateSuggestions(IEnumerable suggestions) => Shown = suggestions.Cast<object>().ToList();
        }

        private class Place
        {
            public string Name { get; set; }
        }

        /// <summary>
        /// Range 0 to 10: Lose includes a bound and Ween excludes it. So 0 is inside only with Lose
        /// at the minimum, 10 is outside with Ween at the maximum, and 11 is outside either way.
        /// </summary>
        [Theory]
        [InlineData(0, ComaprisonMode.Lose, ComaprisonMode.Lose, true)]
        [InlineData(0, ComaprisonMode.Ween, ComaprisonMode.Lose, false)]
        [InlineData(10, ComaprisonMode.Lose, ComaprisonMode.Ween, false)]
        [InlineData(11, ComaprisonMode.Lose, ComaprisonMode.Lose, false)]
        public void NumberInRangeIncludesBoundsUnlessWeen(int value, ComaprisonMode minOperator, ComaprisonMode maxOperator, bool expected)
        {
            var converter = new NumberInRangeConverter { Min = 0, Max = 10, MinOperator = minOperator, MaxOperator = maxOperator };
            Assert.Equal(expected, converter.Convert(value, typeof(bool), null, null));
        }

        [Fact]
        public void BindingSelectorPicksTheIndexedCandidateAndHandlesOutOfRange()
        {
            var converter = new BindingSelectorConverter();
            // The first value is the index into the remaining candidates: 1 picks "b", and 2 is
            // past the two candidates, giving null under the default strategy.
            Assert.Equal("b", converter.Convert(new object[] { 1, "a", "b" }, typeof(object), null, null));
            Assert.Null(converter.Convert(new object[] { 2, "a", "b" }, typeof(object), null, null));

            converter.HandlingStrategy = OutOfBoundHanldingStrategy.ReturnFirstOrDefault;
            // With ReturnFirstOrDefault, an out-of-range index of -1 gives the first candidate.
            Assert.Equal("a", converter.Convert(new object[] { -1, "a", "b" }, typeof(object), null, null));

            converter.HandlingStrategy = OutOfBoundHanldingStrategy.ThrowException;
            Assert.Throws<ArgumentOutOfRangeException>(() => converter.Convert(new object[] { 2, "a" }, typeof(object), null, null));
            // A non-integer index also throws.
            Assert.ThrowsAny<Exception>(() => converter.Convert(new object[] { "x", "a" }, typeof(object), null, null));
        }

        [Fact]
        public void CompositeCommandNeedsOneRunnableChild()
        {
            var ran = new List<string>();
            // The collection initializer adds the children in order, so the runnable child comes
            // first.
            var command = new CompositeCommand
            {
                new Command(() => ran.Add("first")),
                new Command(() => ran.Add("blocked"), () => false)
            };

            // Both strategies can execute because at least one child can.
            command.ExecutionStrategy = CommandExecutionStrategy.FirstEnabled;
            Assert.True(command.CanExecute(null));
            command.ExecutionStrategy = CommandExecutionStrategy.Any;
            Assert.True(command.CanExecute(null));

            // Executing under Any runs only the children that can execute, so the blocked one is
            // skipped.
            command.Execute(null);
            Assert.Equal(new[] { "first" }, ran);
        }

        private class Holder
        {
            public Command RemoveCommand { get; set; }
        }

        [Fact]
        public void BindFollowsTheCommandsCanExecute()
        {
            Headless.Init();
            var canRemove = false;
            var holder = new Holder { RemoveCommand = new Command(() => { }, () => canRemove) };
            var label = new Label { BindingContext = holder };
            var provider = new XamlServiceProvider();
            // The provider gives the target object and property that XAML would supply when the
            // extension is evaluated.
            provider.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { label }, VisualElement.IsEnabledProperty, null));
            label.SetBinding(VisualElement.IsEnabledProperty, new BindExtension { Path = "RemoveCommand.CanExecute" }.ProvideValue(provider));
            Assert.False(label.IsEnabled);

            canRemove = true;
            // ChangeCanExecute raises CanExecuteChanged, and the binding re-reads CanExecute,
            // enabling the label.
            holder.RemoveCommand.ChangeCanExecute();

            Assert.True(label.IsEnabled);
        }

        [Fact]
        public void ATappedItemRunsTheCommandWithTheParameterBoundToIt()
        {
            Headless.Init();
            var ran = new List<object>();
            var behavior = new ItemTappedToItemCommandBehavior { ItemCommand = new Command(p => ran.Add(p)) };
            // The parameter binding is evaluated against the tapped item, so it yields that item's
            // Name.
            behavior.SetBinding(EventToItemCommandBehavior.CommandParameterProperty, nameof(Place.Name));
            var list = new ListView { ItemsSource = new[] { new Place { Name = "Lisbon" }, new Place { Name = "London" } } };
            list.Behaviors.Add(behavior);

            // Group 0, row 1 is London, the second item.
            list.NotifyRowTapped(0, 1);

            Assert.Equal(new object[] { "London" }, ran);
        }

        /// <summary>
        /// "1.5" is not a whole number and empty text has no value, so both give null.
        /// </summary>
        [Theory]
        [InlineData("12", 12)]
        [InlineData("1.5", null)]
        [InlineData("", null)]
        public void TypedTextBecomesAWholeNumberOrNothing(string text, int? expected)
        {
            Assert.Equal(expected, new StringToIntegerConverter().Convert(text, typeof(object), null, System.Globalization.CultureInfo.InvariantCulture));
        }

        [Fact]
        public void AutocompleteShowsMatchingSuggestionsThatAreNotSkipped()
        {
            var lisbon = new Place { Name = "Lisbon" };
            var london = new Place { Name = "London" };
            var dublin = new Place { Name = "Dublin" };
            var processor = new SynchronousAutocompleteFilteringProcessor { SuggestionType = typeof(Place), SuggestionTextPath = nameof(Place.Name) };
            var view = new SuggestionView();

            // "l" matches Lisbon and London without regard to case, and Dublin in the middle of
            // its name. London is left out through the skip set, and the null item is dropped.
            processor.ProcessTextInput("l", new[] { lisbon, london, dublin, null }, view, new HashSet<object> { london });

            Assert.Equal(new object[] { lisbon, dublin }, view.Shown);
        }

        [Fact]
        public void MaterialInputColoursComeBackAfterARestyle()
        {
            // Declared as the interface that the snapshot and restore calls are made on.
            IMaterialTextInputControl entry = new MaterialEntry { TextColor = Color.Black, BackgroundColor = Color.White };
            var colours = entry.SnapshotColors();

            entry.TextColor = Color.Red;
            entry.BackgroundColor = Color.Pink;
            // Restoring puts back the colours captured before the restyle.
            entry.RestoreColors(colours);

            Assert.Equal(Color.Black, ((Entry)entry).TextColor);
            Assert.Equal(Color.White, ((Entry)entry).BackgroundColor);
        }
    }
}
