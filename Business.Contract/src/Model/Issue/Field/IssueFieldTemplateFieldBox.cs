namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Used to group a list of fields.  
    /// </summary>
    public struct IssueFieldTemplateFieldBox
    {
        /// <summary>
        /// Unique identifier for FieldBox.
        /// </summary>
        public string Id;

        /// <summary>
        ///  Positional index to determine the order of when the fieldBox appears in the issue. This sort order is among the fieldBoxes and not within the field box(-> within the IssueFieldTempalte).
        /// </summary>
        public int Sort;

        /// <summary>
        /// Additional attributes to the FieldBox
        /// </summary>
        public IssueFieldTemplateFieldBoxAttribute? Attributes;
    }
}
