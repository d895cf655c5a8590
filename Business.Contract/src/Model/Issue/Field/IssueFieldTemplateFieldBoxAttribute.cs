namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Extra layout attribute of a field box; it is nullable in the box, so it may be absent.
    /// </summary>
    public struct IssueFieldTemplateFieldBoxAttribute
    {
        /// <summary>
        /// Value of the field box attribute.
        /// </summary>
        public string Value;
    }
}
