/*
 * Evaluates an entity's percentage complete asynchronously under the given evaluation options; the
 * result is a nullable double.
 */
using System.Threading.Tasks;

namespace Business.Service.ItemPercentageComplete
{
    internal interface IInternalItemPercentageCompleteService<in TEntity>
    {
        Task<double?> EvaluatePercentageCompleteAsync(
            TEntity entity,
            EvaluationOptions options
        );
    }
}
