namespace Business.Contract.Service.Form
{
    /// <summary>
    ///     Contains form information.
    /// </summary>
    public interface IFormAggregate : IAggregate<Model.Form.IForm>
    {
        /// <summary>
        ///     The form.
        /// </summary>
        Model.Form.IForm Form { get; }
    }
}
