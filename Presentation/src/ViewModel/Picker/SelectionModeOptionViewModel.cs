/*
 * Option view models that return a fixed id and display text given at construction; the generic
 * subclass also carries a typed value that only code in the same assembly can read.
 */
namespace Presentation.ViewModel.Picker
{
	public class SelectionModeOptionViewModel : BaseOptionViewModel
	{
		private readonly string _id;
		private readonly string _text;

		public SelectionModeOptionViewModel(string id, string text)
		{
			_id = id;
			_text = text;
		}

		public override string Id
		  => _id;

		public override string Text
		  => _text;
	}

	public class SelectionModeOptionViewModel<TValue> : SelectionModeOptionViewModel
	{
		public SelectionModeOptionViewModel(string id, string text, TValue value) : base(id, text)
		{
			Value = value;
		}

		internal TValue Value { get; }
	}
}
