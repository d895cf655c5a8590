/*
 * Classifies an image as safe or not safe for work with an ONNX model. PredictImageAsync lets one
 * call run at a time, turns the stream into a preprocessed image and then a tensor on thread-pool
 * tasks, runs the model and sums the raw class scores into the two NsfwLabel groups. The inference
 * session is built lazily from the model stream provider and kept in the injected cache under one
 * fixed key with a sliding expiration, and the cache's eviction callback disposes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SkiaSharp;
using Microsoft.ML.OnnxRuntime;
using Microsoft.ML.OnnxRuntime.Tensors;
using ApplicationService.Contract.AI;
using Common.Caching.Contract;
using Common.Extension;

namespace ApplicationService.AI.Nsfw
{
	public class OnnxNsfwClassificationService : INsfwClassificationService
	{
		/// <summary>
		/// One fixed key, so every instance that shares the same cache also shares one session.
		/// </summary>
		private const string _inferenceCacheKey = "inferenceCacheKey";
		/// <summary>
		/// Used when no sliding expiration is passed to the constructor.
		/// </summary>
		private static readonly TimeSpan _defaulInferenceSessionCachingSlidingTimeSpan = TimeSpan.FromMinutes(1);
		private NsfwImageProcessor _imageProcessor;

		private readonly SemaphoreSlim _semaphoreSlim;
		private readonly Func<Stream> _onnxModelStreamProvider;
		private readonly ICache<InferenceSession> _inferenceSessionCache;
		private readonly TimeSpan? _inferenceSessionCachingSlidingTimeSpan;
		private readonly SessionOptions _sessionOptions;

		public OnnxNsfwClassificationService(
			Func<Stream> onnxModelStreamProvider,
			ICache<InferenceSession> inferenceSessionCache,
			TimeSpan? inferenceSessionCachingSlidingTimeSpan = null,
			SessionOptions sessionOptions = null)
		{
			onnxModelStreamProvider.AssertNotNull(nameof(onnxModelStreamProvider));
			inferenceSessionCache.AssertNotNull(nameof(inferenceSessionCache));

			_onnxModelStreamProvider = onnxModelStreamProvider;
			_inferenceSessionCache = inferenceSessionCache;
			_inferenceSessionCachingSlidingTimeSpan = inferenceSessionCachingSlidingTimeSpan;
			_sessionOptions = sessionOptions;
			// A count of one means predictions are serialized, so the image processor and session
			// are never used by two calls at once.
			_semaphoreSlim = new SemaphoreSlim(1);
			_imageProcessor = new NsfwImageProcessor();
		}

		public async Task<IEnumerable<IPrediction<NsfwLabel>>> PredictImageAsync(Stream image)
		{
			await _semaphoreSlim.WaitAsync();

			try
			{
				// The whole stream is read into a byte array before preprocessing.
				var preprocessedImage = await Task.Run(() => _imageProcessor.PreprocessSourceImage(image.ToByteArray())).ConfigureAwait(false);
				var input = await Task.Run(() => _imageProcessor.GetTensorForImage(preprocessedImage)).ConfigureAwait(false);
				var predictions = await GetPredictionsAsync(input).ConfigureAwait(false);

				return Aggregate(predictions);
			}
			finally
			{
				_semaphoreSlim.Release();
			}
		}

		private async Task<List<NsfwPrediction>> GetPredictionsAsync(Tensor<float> input)
		{
			// Fetched on each call; after a cache miss or eviction this reloads the model from the
			// provider.
			var inferenceSession = await GetOrCreateInferenceSessionAsync();
			var container = new List<NamedOnnxValue>
			{
				NamedOnnxValue.CreateFromTensor(inferenceSession.InputMetadata.FirstOrDefault().Key, input)
			};

			using (var results = inferenceSession.Run(container))
			{
				// Only the first output is read, and its position i is cast to Label, so the
				// model's output order must match the Label declaration order.
				var predictions = results.First().AsEnumerable<float>()
					.Select((f, i) => new NsfwPrediction { Label = (Label)i, Confidence = f })
					.ToList();

				return predictions;
			}
		}

		private Task<InferenceSession> GetOrCreateInferenceSessionAsync()
		{
			return _inferenceSessionCache.GetOrCreateAsync(
				_inferenceCacheKey,
				e =>
				{
					var onnxModelStream = _onnxModelStreamProvider();

					var inferenceSession = _sessionOptions != null
						? new InferenceSession(onnxModelStream.ToByteArray(), _sessionOptions)
						: new InferenceSession(onnxModelStream.ToByteArray());

					e.SlidingExpiration = _inferenceSessionCachingSlidingTimeSpan ?? _defaulInferenceSessionCachingSlidingTimeSpan;
					// NOTE: We need to dispsose the inference session when we evict if from cache
					e.SetEvictionCallback(x => x.Value.Dispose());
					
					return Task.FromResult(inferenceSession);
				});
		}

		/// <summary>
		/// Example: Drawings 0.1, Neutral 0.6, Porn 0.2, Sexy 0.1 gives SafeForWork 0.7 and
		/// NotSafeForWork 0.3.
		/// </summary>
		private IEnumerable<IPrediction<NsfwLabel>> Aggregate(IList<NsfwPrediction> predictions)
		{
			// Seeds every NsfwLabel at zero, so a label that gets no score is still returned.
			var d = Enum.GetValues(typeof(NsfwLabel))
				.Cast<NsfwLabel>()
				.Select(l => new Prediction { Label = l, Confidence = 0 })
				.ToDictionary(p => p.Label);

			var r = predictions.Aggregate(d, (d, p) => {
				var l = p.Label switch
				{
					Label.Drawings => NsfwLabel.SafeForWork,
					Label.Neutral => NsfwLabel.SafeForWork,
					_ => NsfwLabel.NotSafeForWork,
				};
				d[l].Confidence += p.Confidence;

				return d;
			});

			return r.Select(kvp => kvp.Value).ToList();
		}

		private class Prediction : IPrediction<NsfwLabel>
		{
			public NsfwLabel Label { get; set; }
			public float Confidence { get; set; }
		}
	}

	public enum Label
	{
		Drawings,
		Hentai,
		Neutral,
		Porn,
		Sexy,
	}
}
