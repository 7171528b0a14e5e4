/*
 * Holds a report definition (name, description, query, type, visibility and id) and stores it as
 * one NBT document per file. Load reads a file through NbtDocument and hands its root to
 * Deserialize, which copies the tags back into the properties. Save builds a new document, lets
 * Serialize fill its root with metadata plus one tag per property, and then writes it through
 * TempFile.SaveFile. Both directions use the property names as tag keys, so renaming a property
 * changes the file format.
 */
using System;
using System.IO;
using Cyotek.Data.Nbt;
using Cyotek.IO;
using File = System.IO.File;

namespace Cyotek.Web.Crawler
{
  public class ReportDefinition : PropertyNotificationObject
  {
    #region Constants

    /// <summary>
    /// Written into the file metadata by Serialize through AddMetadataWithTags.
    /// </summary>
    public const int FileFormatVersion = 100;

    #endregion

    #region Instance Fields

    private string _description;

    private Guid _id;

    private string _name;

    private string _query;

    private bool _showInUi;

    private ReportType _type;

    private bool _builtIn;

    #endregion

    #region Public Constructors

    /// <summary>
    /// Every new instance gets a fresh Guid and ShowInUi set to true; Deserialize overwrites both
    /// with the stored values.
    /// </summary>
    public ReportDefinition()
    {
      this.Id = Guid.NewGuid();
      this.ShowInUi = true;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Unlike the other properties, this setter assigns the field directly and does not go through
    /// UpdateAssignment.
    /// </summary>
    public bool BuiltIn
    {
      get { return _builtIn; }
      set { _builtIn = value; }
    }

    public virtual string Description
    {
      get { return _description; }
      set { this.UpdateAssignment(ref _description, value, nameof(this.Description)); }
    }

    public virtual Guid Id
    {
      get { return _id; }
      set { this.UpdateAssignment(ref _id, value, nameof(this.Id)); }
    }

    public virtual string Name
    {
      get { return _name; }
      set { this.UpdateAssignment(ref _name, value, nameof(this.Name)); }
    }

    public virtual string Query
    {
      get { return _query; }
      set { this.UpdateAssignment(ref _query, value, nameof(this.Query)); }
    }

    public virtual bool ShowInUi
    {
      get { return _showInUi; }
      set { this.UpdateAssignment(ref _showInUi, value, nameof(this.ShowInUi)); }
    }

    public virtual ReportType Type
    {
      get { return _type; }
      set { this.UpdateAssignment(ref _type, value, nameof(this.Type)); }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Creates a default instance and fills it from the file, so its generated Id is replaced by
    /// the stored one; any exception from Load propagates.
    /// </summary>
    public static ReportDefinition LoadReport(string fileName)
    {
      ReportDefinition report;

      report = new ReportDefinition();

      report.Load(fileName);

      return report;
    }

    /// <summary>
    /// Deserializes the specified <see cref="ReportDefinition"/> from a <see cref="TagCompound"/>
    /// and updates the properties of this class.
    /// </summary>
    /// <param name="parent">The <see cref="TagCompound"/> containing the serialized data.</param>
    public void Deserialize(string fileName, Tag parent)
    {
      TagCompound compound;
      IDeferredObservable observable;

      // The cast throws InvalidCastException if the tag passed in is not a TagCompound.
      compound = (TagCompound)parent;

      // The property assignments run under this lock, and finally disposes it even when a read or
      // cast throws partway through.
      observable = this.LockUpdates();
      try
      {
        this.Id = compound.GetGuidValue(nameof(this.Id));
        this.BuiltIn = compound.GetBooleanValue(nameof(this.BuiltIn));
        this.Name = compound.GetStringValue(nameof(this.Name));
        // Type is stored as its int value, so the enum is cast back here and a number with no
        // matching member is kept as is.
        this.Type = (ReportType)compound.GetIntValue(nameof(this.Type));
        this.Description = compound.GetStringValue(nameof(this.Description));
        this.Query = compound.GetStringValue(nameof(this.Query));
        this.ShowInUi = compound.GetBooleanValue(nameof(this.ShowInUi));
        observable.IsUpdatePending = false;
      }
      finally
      {
        observable?.Dispose();
      }
    }

    public void Load(string fileName)
    {
      // An empty name is rejected with ArgumentNullException as well as a null one.
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      if (!File.Exists(fileName))
      {
        throw new FileNotFoundException(string.Format(Resources.Strings_ReportDefinition_FileDoesNotExistFormat, fileName), fileName);
      }

      NbtDocument document;

      document = NbtDocument.LoadDocument(fileName);

      this.Deserialize(fileName, document.DocumentRoot);
    }

    public void Save(string fileName)
    {
      NbtDocument document;
      TagCompound root;

      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      document = new NbtDocument();
      root = document.DocumentRoot;
      // The root is named after the runtime type, so a subclass writes its own full name here
      // rather than ReportDefinition's.
      root.Name = this.GetType().FullName;
      this.Serialize(fileName, root);

      // The document's Save method is passed as a delegate, and the writing itself is left to
      // TempFile.SaveFile.
      TempFile.SaveFile(fileName, document.Save);
    }

    /// <summary>
    /// Serializes the contents of this <see cref="ReportDefinition"/> and updates
    /// the specified <paramref name="parent" /> <see cref="TagCompound" />.
    /// </summary>
    /// <param name="parent">The <see cref="TagCompound"/> to update with the serialized data.</param>
    public void Serialize(string fileName, Tag parent)
    {
      TagCompound compound;

      compound = (TagCompound)parent;

      // Writes the format version and a tag naming ReportDefinition next to the property values in
      // the same compound.
      TagCompoundExtensions.AddMetadataWithTags(compound, this, FileFormatVersion, new[] { typeof(ReportDefinition).FullName });

      // write out in the same order as the deserialization to play it safe
      compound.Value.Add(nameof(this.Id), this.Id);
      compound.Value.Add(nameof(this.BuiltIn), this.BuiltIn);
      compound.Value.Add(nameof(this.Name), this.Name);
      // Stored as int; Deserialize reads it back with GetIntValue and casts it.
      compound.Value.Add(nameof(this.Type), (int)this.Type);
      compound.Value.Add(nameof(this.Description), this.Description);
      compound.Value.Add(nameof(this.Query), this.Query);
      compound.Value.Add(nameof(this.ShowInUi), this.ShowInUi);
    }

    #endregion
  }
}
