using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  /// <summary>
  /// Base class for document activation commands.
  /// </summary>
  public abstract class ActivateDocumentCommand : Command
  {
    #region | Fields |

    private string _documentName;

    private string _typeId;

    #endregion

    #region | Constructors |

    /// <summary>
    /// Initializes a new instance of the <see cref="ActivateDocumentCommand"/> class.
    /// </summary>
    /// <param name="application">The application.</param>
    /// <param name="documentName">Name of the document.</param>
    protected ActivateDocumentCommand(IApplication application, string documentName)
      : this(application, documentName, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ActivateDocumentCommand"/> class.
    /// </summary>
    /// <param name="application">The application.</param>
    /// <param name="documentName">Name of the document.</param>
    /// <param name="typeId">The type id of the document</param>
    protected ActivateDocumentCommand(IApplication application, string documentName, string typeId)
      : base(application, Constants.ActivateDocumentPrefix + documentName)
    {
      IDocument document;

      this.DocumentName = documentName;
      this.TypeId = typeId;

      // The document is looked up once, at construction; a document created later leaves the
      // command without caption or image.
      document = application.GetDocument(documentName);

      if (document != null)
      {
        this.Text = document.Caption;

        if (document.Icon != null)
        {
          // The bitmap is cached under the command name, so the icon is converted at the small
          // system icon size only once per command name.
          this.SmallImage = ImageCache.Default.TryGetValue(this.Name, delegate { return new Icon(document.Icon, SystemInformation.SmallIconSize).ToBitmap(); });
        }
      }
    }

    #endregion

    #region | Properties |

    /// <summary>
    /// Gets or sets the name of the document to activate
    /// </summary>
    /// <value>The name of the document.</value>
    protected string DocumentName
    {
      get { return _documentName; }
      set { _documentName = value; }
    }

    /// <summary>
    /// Gets or sets the type id of the document
    /// </summary>
    protected string TypeId
    {
      get { return _typeId; }
      set { _typeId = value; }
    }

    #endregion

    #region | Public Methods |

    /// <summary>
    /// Executes the command
    /// </summary>
    /// <param name="source"></param>
    /// <param name="arguments"></param>
    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      // The base Execute runs first, then activation is delegated to the application using the
      // name and the optional type id, which may be null.
      this.Application.ActivateDocument(this.DocumentName, this.TypeId);
    }
    #endregion
  }
}
