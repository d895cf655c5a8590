using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace ApplicationService.Contract.AI
{
    /// <summary>
    /// An interface for an NSFW classification service.
    /// </summary>
    public interface INsfwClassificationService
    {
        /// <summary>
        /// Predicts if the provided image is safe for work.
        /// </summary>
        /// <param name="image">The target image to evaluate.</param>
        /// <returns>An collection of predictions.</returns>
        Task<IEnumerable<IPrediction<NsfwLabel>>> PredictImageAsync(Stream image);
    }

    /// <summary>
    /// Provides the prediction result.
    /// </summary>
    public interface IPrediction<T>
    {
        /// <summary>
        /// Gets the prediction label.
        /// </summary>
        T Label { get; }

        /// <summary>
        /// Gets the confidence.
        /// </summary>
        float Confidence { get; }
    }
    
    /// <summary>
    /// The label of an NSFW evaluation.
    /// </summary>
    public enum NsfwLabel
    {
        /// <summary>
        /// Marks the image as safe for work.
        /// </summary>
        SafeForWork,
        
        /// <summary>
        /// Marks the image as not safe for work.
        /// </summary>
        NotSafeForWork
    }
}
