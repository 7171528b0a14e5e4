/*
 * Provides an Application subclass whose window, command bar, menu, status, package and help hooks
 * do nothing or return null, with document, window and recent-item collections built fresh and
 * settings held in a MemorySettingsKey. It also provides a text document and the file type that
 * reads and writes it. TextFileType.Load reads the whole file and returns the string as the load
 * context, tagged with its default document type id. The DocumentType attribute ties TextDocument
 * to that same id, and TextDocument.Load takes the context as its text. Save casts the document
 * back to TextDocument and writes its Text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cyotek;
using Cyotek.ApplicationServices;

namespace AppServicesV2.Tests
{
  // A small host and a text document type, registered from this assembly by the tests.
  public class TestApplication : Cyotek.ApplicationServices.Application
  {
    public TestApplication(StartupMode startupMode, TypeInjector container)
      : base(startupMode, container)
    {
    }

    protected override object ApplicationWindow => null;

    public override void ConfigureOptions(Guid defaultCategory) { }

    public override void Hide() { }

    public override void LaunchUri(Uri uri, LaunchUriOption options) { }

    public override void Show() { }

    public override void ShowHelp(IHelpLink help) { }

    protected override ICommandBars GetCommandBars() => null;

    protected override ICommandBars GetContextMenus() => null;

    protected override IDocuments GetDocuments() => new DocumentCollection(this);

    /// <summary>
    /// Offers no file name, file type or filter; both out parameters still have to be assigned
    /// before returning.
    /// </summary>
    protected override string GetDocumentSaveFileName(IDocument document, SaveOption saveOption, out IFileType fileType, out FileTypeFilterOption filterOption)
    {
      fileType = null;
      filterOption = null;
      return null;
    }

    /// <summary>
    /// Uses the location of the assembly that holds this class as the executable path.
    /// </summary>
    protected override string GetExecutablePath() => typeof(TestApplication).Assembly.Location;

    protected override ICommandBarItems GetMenuItems() => null;

    protected override PackageManager GetPackageManager() => null;

    protected override ICollection<string> GetRecentFiles() => new List<string>();

    protected override ICollection<string> GetRecentFolders() => new List<string>();

    /// <summary>
    /// Each call creates a new, empty in-memory store, so nothing is read from or written to disk.
    /// </summary>
    protected override SettingsKey GetSettingsStore() => new MemorySettingsKey();

    protected override ICommandBarItems GetStatusItems() => null;

    protected override IWindows GetWindows() => new WindowCollection(this);

    protected override void OnRestart() { }

    // no status bar
    protected override void ApplyStatusMessage(string message) { }
  }

  [DocumentType(TextFileType.DocumentTypeId, true)]
  public class TextDocument : Document
  {
    private string _text;

    public TextDocument(IApplication application)
      : base(application)
    {
    }

    public string Text
    {
      get { return _text; }
      // Every set marks the document dirty, even when the value is unchanged; Load assigns _text
      // directly and so leaves IsDirty alone.
      set
      {
        _text = value;
        this.IsDirty = true;
      }
    }

    public override WindowType WindowType => WindowType.Document;

    public override bool Load(SerializationContext serializationContext, object context)
    {
      _text = (string)context;
      return true;
    }

    protected override IWindowHost CreateHost() => null;
  }

  public class TextFileType : FileType
  {
    /// <summary>
    /// The DocumentType attribute on TextDocument and DefaultDocumentType both use this id, so they
    /// must change together.
    /// </summary>
    public const string DocumentTypeId = "5a7f1d3e-2b8c-4d1a-9e6f-0c3b2a1d4e5f";

    public TextFileType(IApplication application)
      : base(application)
    {
      this.Features = FileTypeFeatures.Load | FileTypeFeatures.Save;
      this.Filters = new[] { new FileTypeFilterOption("Text Files", "*.txt") };
      this.DefaultDocumentType = new Guid(DocumentTypeId);
    }

    public override FileTypeLoadResult Load(string fileName, ProgressEventHandler progressCallback)
    {
      // File.ReadAllText throws on a missing or unreadable file instead of producing another
      // OpenFileResult.
      return new FileTypeLoadResult(OpenFileResult.Loaded, this.DefaultDocumentType, File.ReadAllText(fileName));
    }

    public override void Save(IDocument document, SerializationContext serializationContext, string fileName, ProgressEventHandler progressCallback)
    {
      // A document of any other type makes the cast throw InvalidCastException.
      File.WriteAllText(fileName, ((TextDocument)document).Text);
    }
  }
}
