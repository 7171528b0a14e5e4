/*
 * Stores a Uri and LaunchUriOption and passes them to IApplication.LaunchUri when executed. All
 * constructors chain down to the four-argument one, with options defaulting to None. Subclasses
 * can replace either value through the protected setters.
 */
using System;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class OpenWebPageCommand : Command
  {
    private LaunchUriOption options;

    private Uri uri;

    public OpenWebPageCommand(IApplication application, string name)
      : this(application, name, (Uri)null)
    {
    }

    /// <summary>
    /// new Uri throws for a null or malformed string, so this overload fails at construction rather
    /// than at execution.
    /// </summary>
    public OpenWebPageCommand(IApplication application, string name, string uri)
      : this(application, name, new Uri(uri))
    {
    }

    public OpenWebPageCommand(IApplication application, string name, Uri uri)
      : this(application, name, uri, LaunchUriOption.None)
    {
    }

    public OpenWebPageCommand(IApplication application, string name, Uri uri, LaunchUriOption options)
      : base(application, name)
    {
      this.Uri = uri;
      this.Options = options;
    }

    public LaunchUriOption Options
    {
      get { return this.options; }
      protected set { this.options = value; }
    }

    public Uri Uri
    {
      get { return this.uri; }
      protected set { this.uri = value; }
    }

    #region  Methods 

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // A null Uri, such as the one the two-argument constructor leaves, makes Execute do nothing
      // after the base call.
      if (this.Uri != null)
      {
        base.Application.LaunchUri(this.Uri, this.Options);
      }
    } 
    #endregion
  }
}
