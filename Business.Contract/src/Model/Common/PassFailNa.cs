/*
 * Pass, fail or not-applicable result; Unknown (0) and None are separate members.
 */
namespace Business.Contract.Model.Common
{
    public enum PassFailNa
    {
        Unknown,

        Pass,

        Fail,

        NA,

        None
    }
}
