/*
 * An immutable picker option that pairs a display id, text and icon with the FieldDataOperator it
 * selects.
 */
using Presentation.Contract.Icon;
using Presentation.ViewModel.Picker;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData
{
  public class FieldDataOperatorViewModel : BaseOptionViewModel
  {
    public FieldDataOperatorViewModel(string id, string text, IFontBasedIcon icon, FieldDataOperator @operator)
    {
      Id = id;
      Text = text;
      Icon = icon;
      Operator = @operator;
    }
    
    public override string Id { get; }
    public override string Text { get; }
    public IFontBasedIcon Icon { get; }
    public FieldDataOperator Operator { get; }
  }
}
