/*
 * Keeps a short history of the PDF annotation tools the user picked, plus the last used tool
 * settings, and stores both as JSON strings in a string-keyed storage service. The history flows
 * through a lazily created subject: it emits an empty list at first, then the stored list once a
 * background read finishes. Each selection reorders the history, saves it and then emits it.
 * Settings live in one shared entry, whatever tool is passed, and are cached in a field after the
 * first read. Storage writes run on background tasks that are not awaited, so public methods
 * return before anything is saved.
 */
namespace TalreRen.Forms.Implementation.ApplicationService.Media.PdfEditor
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;
  using System.Reactive.Linq;
  using System.Reactive.Subjects;
  using System.Threading.Tasks;
  using Common.Contract.Storage;
  using Common.Extension;
  using Newtonsoft.Json;

  public class PdfEditorServiceDelegate : IPdfEditorServiceDelegate
  {
    private const string _lastPdfAnnotationToolStorageKey = "lastPdfAnnotationToolStorageKey";
    private const string _uniqueSettingPdfAnnotationToolStorageKey = "uniqueSettingPdfAnnotationToolStorageKey";

    /// <summary>
    /// Lazy, so the subject and its first storage read are only created when the history is first
    /// observed or a tool is first selected.
    /// </summary>
    private readonly Lazy<ISubject<IEnumerable<AnnotationTool>>> _lazyAnnotationToolsSubject;

    private readonly IStorageService<string, string> _storageService;
    private readonly int _historyMaxCount;

    /// <summary>
    /// Null until GetSettings or OnSettingsChanged sets it. Once set, it is never reloaded from
    /// storage.
    /// </summary>
    private AnnotationToolSettings? _lastUsedSettings;

    public PdfEditorServiceDelegate(IStorageService<string, string> storageService, int historyMaxCount = 5)
    {
      storageService.AssertNotNull(nameof(storageService));

      _storageService = storageService;
      _historyMaxCount = historyMaxCount;
      _lazyAnnotationToolsSubject = new Lazy<ISubject<IEnumerable<AnnotationTool>>>(InitSubject);
    }

    public IObservable<IEnumerable<AnnotationTool>> ObserveLastUsedAnnotationTools()
    {
      // Every caller gets the same subject instance. The first call runs InitSubject.
      return _lazyAnnotationToolsSubject.Value;
    }

    public IObservable<IEnumerable<AnnotationTool>> ObserveSuggestedAnnotationTools()
    {
      return Observable.Return(new[]
      {
        AnnotationTool.Ink,
        AnnotationTool.ShapeCloud,
        AnnotationTool.FreeText,
        AnnotationTool.Signature,
        AnnotationTool.ShapeArrow,
      });
    }

    public IObservable<IEnumerable<AnnotationTool>> ObserveAllowedAnnotationTools()
    {
      // Each tool in the suggested list above also appears here.
      return Observable.Return(new[]
      {
        AnnotationTool.TextHighlight,
        AnnotationTool.TextUnderline,
        AnnotationTool.TextStrikeThrough,
        AnnotationTool.ShapeRectangle,
        AnnotationTool.ShapeCircle,
        AnnotationTool.ShapeLine,
        AnnotationTool.ShapeArrow,
        AnnotationTool.ShapePolygon,
        AnnotationTool.ShapeCloud,
        AnnotationTool.ShapePolyline,
        AnnotationTool.Ink,
        AnnotationTool.InkEraser,
        AnnotationTool.FreeText,
        AnnotationTool.Signature
      });
    }

    public void OnPdfAnnotationToolSelected(AnnotationTool annotationTool)
    {
      // Not awaited, so the caller returns before the history is read, saved or emitted.
      Task.Run(async () =>
      {
        var annotationModes = (await RestoreFromStorageAsync()).ToList();
        // Moves the chosen tool to the front and drops any earlier copy, so it appears once. Unknown
        // is filtered out, and the list is cut to _historyMaxCount; with the default of 5, picking
        // Ink on [FreeText, Ink, Signature, ShapeArrow, ShapeCloud] gives [Ink, FreeText,
        // Signature, ShapeArrow, ShapeCloud].
        var result = annotationModes.Where(t => t != annotationTool)
                                    .Prepend(annotationTool)
                                    .Where(t => t != AnnotationTool.Unknown)
                                    .Take(_historyMaxCount)
                                    .ToList();

        await PersistAsync(result);
        // Emits only after the save completes, so subscribers see the list that is already stored.
        _lazyAnnotationToolsSubject.Value.OnNext(result);
      });
    }

    public void OnSettingsChanged(AnnotationTool annotationTool, AnnotationToolSettings settings)
    {
      // The cache is updated at once, so GetSettings returns these settings even before the
      // background save finishes.
      _lastUsedSettings = settings;
      Task.Run(() => PersistAsync(annotationTool, settings));
    }

    public AnnotationToolSettings GetSettings(AnnotationTool annotationTool)
    {
      // Unknown returns default settings without touching the cache or storage.
      if (annotationTool == AnnotationTool.Unknown)
      {
        return new AnnotationToolSettings();
      }

      if (!_lastUsedSettings.HasValue)
      {
        // Blocks the caller until the read returns. Task.Run keeps the async read off the caller's
        // context while it waits.
        _lastUsedSettings = Task.Run(() => RestoreFromStorageAsync(annotationTool)).GetAwaiter().GetResult();
      }

      return _lastUsedSettings.Value;
    }

    private ISubject<IEnumerable<AnnotationTool>> InitSubject()
    {
      // BehaviorSubject hands new subscribers the latest list. Starting empty means they get a
      // value immediately, before storage has answered.
      var subject = new BehaviorSubject<IEnumerable<AnnotationTool>>(Enumerable.Empty<AnnotationTool>());

      Task.Run(async () =>
      {
        var tools = await RestoreFromStorageAsync();

        subject.OnNext(tools);
      });

      return subject;
    }

    private async Task<IEnumerable<AnnotationTool>> RestoreFromStorageAsync()
    {
      // Returns an empty list when the key is absent or the stored text cannot be parsed. Unknown
      // entries are dropped on read as well as on write.
      if (!await _storageService.ContainsAsync(_lastPdfAnnotationToolStorageKey))
      {
        return Enumerable.Empty<AnnotationTool>();
      }

      var serializedText = await _storageService.RestoreAsync(_lastPdfAnnotationToolStorageKey);

      try
      {
        return JsonConvert.DeserializeObject<IEnumerable<AnnotationTool>>(serializedText)
                          .Where(m => m != AnnotationTool.Unknown)
                          .ToList();
      }
      catch
      {
        return Enumerable.Empty<AnnotationTool>();
      }
    }

    private async Task PersistAsync(IEnumerable<AnnotationTool> annotationTools)
    {
      // Tools are stored by name rather than by numeric value. Json.NET parses these names back
      // into the enum.
      var annotationModesAsString = JsonConvert.SerializeObject(annotationTools.Select(t => t.ToString()));

      // The existing key is removed before saving, so the save replaces the old value.
      if (await _storageService.ContainsAsync(_lastPdfAnnotationToolStorageKey))
      {
        await _storageService.RemoveAsync(_lastPdfAnnotationToolStorageKey);
      }

      await _storageService.SaveAsync(_lastPdfAnnotationToolStorageKey, annotationModesAsString);
    }


    private async Task<AnnotationToolSettings> RestoreFromStorageAsync(AnnotationTool annotationTool)
    {
      if (!await _storageService.ContainsAsync(_uniqueSettingPdfAnnotationToolStorageKey))
      {
        // The same fallback settings are used both when nothing is stored and when parsing fails.
        return new AnnotationToolSettings(Color.Red, 10, 10);
      }

      var serializedText = await _storageService.RestoreAsync(_uniqueSettingPdfAnnotationToolStorageKey);

      try
      {
        return JsonConvert.DeserializeObject<AnnotationToolSettings>(serializedText);
      }
      catch
      {
        return new AnnotationToolSettings(Color.Red, 10, 10);
      }
    }

    private async Task PersistAsync(AnnotationTool annotationTool, AnnotationToolSettings annotationToolSettings)
    {
      var annotationSettingAsString = JsonConvert.SerializeObject(annotationToolSettings);

      if (await _storageService.ContainsAsync(_uniqueSettingPdfAnnotationToolStorageKey))
      {
        await _storageService.RemoveAsync(_uniqueSettingPdfAnnotationToolStorageKey);
      }

      await _storageService.SaveAsync(_uniqueSettingPdfAnnotationToolStorageKey, annotationSettingAsString);
    }
  }
}
