/*
 * Stores the two drawing display settings, the downsample flag and the downsample target size, as
 * strings in a string-keyed storage service. GetSettingsAsync returns stored values only when both
 * keys exist and both parse. Otherwise it takes the subclass default from GetSettingsDefaultValue,
 * writes it back through SaveAsync so later reads find it, and returns it.
 */
using Common.Contract.Storage;
using Common.Extension;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Drawing;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.Service.Drawing
{
    public abstract class BaseDrawingDisplaySettingsService : IDrawingDisplaySettingsService
    {
        #region Private properties

        /// <summary>
        /// Changing either key string makes earlier saved values unreachable, so the next read
        /// falls back to defaults and overwrites both keys.
        /// </summary>
        const string _downsampleDrawingImageStorageKey = "DownsampleDrawingImageKey";
        const string _drawingDownsampleImageTargetSizeStorageKey = "DrawingDownsampleImageTargetSizeKey";

        /// <summary>
        /// Not read by this class itself; only handed to subclasses through ConstantProvider.
        /// </summary>
        readonly IConstantProvider _constantProvider;
        readonly IStorageService<string, string> _storageService;

        #endregion

        #region Constructors

        public BaseDrawingDisplaySettingsService(IConstantProvider constantProvider, IStorageService<string, string> storageService)
        {
            constantProvider.AssertNotNull(nameof(constantProvider));
            storageService.AssertNotNull(nameof(storageService));

            _constantProvider = constantProvider;
            _storageService = storageService;
        }

        #endregion

        #region Protected properties

        protected IConstantProvider ConstantProvider => _constantProvider;

        #endregion

        #region IDrawingDisplaySettingsService methods

        public async Task<global::Presentation.Contract.Service.Drawing.Settings> GetSettingsAsync()
        {
            // The conditions short-circuit, so a missing key or an unparsable value skips the
            // rest. Examples are "yes" for the flag, or "-1" or a value above uint.MaxValue for
            // the size. bool.TryParse ignores case, so it reads back the "True"/"False" that
            // bool.ToString writes in SaveAsync.
            if (
                await _storageService.ContainsAsync(_downsampleDrawingImageStorageKey) &&
                bool.TryParse(await _storageService.RestoreAsync(_downsampleDrawingImageStorageKey), out var downsampleDrawingImage) &&
                await _storageService.ContainsAsync(_drawingDownsampleImageTargetSizeStorageKey) &&
                uint.TryParse(await _storageService.RestoreAsync(_drawingDownsampleImageTargetSizeStorageKey), out var drawingDownsampleImageTargetSize))
            {
                return new global::Presentation.Contract.Service.Drawing.Settings
                {
                    DownsampleDrawingImage = downsampleDrawingImage,
                    DrawingDownsampleImageTargetSize = drawingDownsampleImageTargetSize,
                };
            }

            // A partial or unreadable stored pair is replaced as a whole, so even a key that held
            // a valid value is rewritten with its default.
            var settings = GetSettingsDefaultValue();

            await SaveAsync(settings);

            return settings;
        }

        /// <summary>
        /// Each value is stored as its ToString form, for example True and 1024, which
        /// GetSettingsAsync parses back. An existing key is removed before saving, so SaveAsync
        /// never writes onto a key that is already present.
        /// </summary>
        public async Task SaveAsync(global::Presentation.Contract.Service.Drawing.Settings settings)
        {
            if (await _storageService.ContainsAsync(_downsampleDrawingImageStorageKey))
            {
                await _storageService.RemoveAsync(_downsampleDrawingImageStorageKey);
            }
            await _storageService.SaveAsync(_downsampleDrawingImageStorageKey, settings.DownsampleDrawingImage.ToString());

            if (await _storageService.ContainsAsync(_drawingDownsampleImageTargetSizeStorageKey))
            {
                await _storageService.RemoveAsync(_drawingDownsampleImageTargetSizeStorageKey);
            }
            await _storageService.SaveAsync(_drawingDownsampleImageTargetSizeStorageKey, settings.DrawingDownsampleImageTargetSize.ToString());
        }

        /// <summary>
        /// Called only when stored settings are missing or unreadable; the result is persisted
        /// immediately.
        /// </summary>
        protected abstract global::Presentation.Contract.Service.Drawing.Settings GetSettingsDefaultValue();

        #endregion
    }
}
