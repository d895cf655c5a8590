/*
 * Offers the MP4 encoding action for videos whose format is in a configured set and which the
 * video service says it can encode to MP4. The constructor copies the configured formats into a
 * set once. IsCompatible checks membership first and only then asks the video service, passing the
 * document stream, the source format and Mp4 as the target.
 */
using ApplicationService.Contract.Media;
using Common.Contract;
using Common.Extension;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Action;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Factory
{
  /// <summary>
  /// <see cref="IDocumentActionFactory" /> that creates <see cref="VideoMp4EncodingUserEnabledOnSaveDocumentAction" />.
  /// </summary>
  public class VideoMp4EncodingDocumentActionFactory : IDocumentActionFactory
  {
    private readonly Func<VideoMp4EncodingUserEnabledOnSaveDocumentAction> _factory;
    private readonly IVideoService _videoService;
    /// <summary>
    /// Fixed at construction, so later changes to the caller's sequence do not affect it, and
    /// membership tests against it take constant time.
    /// </summary>
    private readonly HashSet<FileFormatType> _videoFileTypesToEncode;

    /// <summary>
    /// Initializes a new instance of the <see cref="VideoMp4EncodingDocumentActionFactory" /> class.
    /// </summary>
    /// <param name="factory"><see cref="VideoMp4EncodingUserEnabledOnSaveDocumentAction" />.</param>
    /// <param name="videoService"><see cref="IVideoService" />.</param>
    /// <param name="videoFileTypesToEncode">Types of video files to encode to mp4.</param>
    public VideoMp4EncodingDocumentActionFactory(Func<VideoMp4EncodingUserEnabledOnSaveDocumentAction> factory,
                                                 IVideoService videoService,
                                                 IEnumerable<FileFormatType> videoFileTypesToEncode)
    {
      factory.AssertNotNull(nameof(factory));
      videoService.AssertNotNull(nameof(videoService));

      _factory = factory;
      _videoService = videoService;
      // Duplicates in the input collapse to one entry, so a sequence that lists the same format
      // twice yields a single entry for it. An empty sequence makes IsCompatible return false for
      // every document.
      _videoFileTypesToEncode = new HashSet<FileFormatType>(videoFileTypesToEncode.Distinct());
    }

    /// <inheritdoc />
    public bool IsCompatible(IDocumentFile documentFile)
    {
      documentFile.AssertNotNull(nameof(documentFile));

      // The && short-circuits. A format outside the set, such as Mp4 itself when it is not
      // configured, returns false without opening the document stream or calling the video
      // service.
      return _videoFileTypesToEncode.Contains(documentFile.FileFormat) &&
             _videoService.CanEncodeTo(documentFile.GetDocumentStream(),
                                       documentFile.FileFormat,
                                       outputVideoFileFormatType: FileFormatType.Mp4);
    }

    /// <inheritdoc />
    public IDocumentAction Create()
    {
      return _factory();
    }
  }
}
