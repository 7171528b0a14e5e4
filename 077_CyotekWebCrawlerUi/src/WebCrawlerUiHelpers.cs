/*
 * Static helpers shared by the crawler's forms: opening a downloaded file in a text editor or its
 * associated program, showing a regular expression builder with an extra link that fills its
 * sample text with the project's internal links, filling a combo box from a shared user agent
 * store, following HTTP redirects, choosing icon keys and validating project settings group by
 * group. Several methods read the current WebCrawlerProject from ServiceManager.Current. The
 * non-modal link properties path brings an already open dialog for the same Uri to the front
 * instead of opening a second one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Data;
using Cyotek.Drawing;
using Cyotek.ExceptionHandler;
using Cyotek.IO;
using Cyotek.Web.Crawler.Ui.Resources;
using Cyotek.Web.Crawler.Validators;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.Editors;
using Cyotek.Net.Http;
using ComboBox = Cyotek.Windows.Forms.ComboBox;
using LinkLabel = Cyotek.Windows.Forms.LinkLabel;
using File = System.IO.File;
using Directory = System.IO.Directory;

namespace Cyotek.Web.Crawler.Ui
{
  using Form = System.Windows.Forms.Form;

  using Resources = Cyotek.Web.Crawler.Ui.Properties.Resources;

  public static class WebCrawlerUiHelpers
  {
    #region Constants

    /// <summary>
    /// Names the only column of the schema built by GetUserAgentSchemaImplementation;
    /// FillUserAgentList reads that column by index 0.
    /// </summary>
    public const string UserAgentStoreUserAgentColumn = "ua";

    #endregion

    #region Methods

    public static void EditFile(LinkInfo link)
    {
      // The private overload warns and returns when the link has no local file name or the file is
      // gone.
      EditFile(link.LocalFileName, link.ContentType, link.GetEncoding());
    }

    public static void EditFunction(Control control)
    {
      EditFunction(control, null);
    }

    public static void EditFunction(Control control, Action<Form> dialogInitialization)
    {
      string function;

      function = EditFunction(control.Text, dialogInitialization);

      // A null result means the builder was not accepted, so the control keeps its existing text.
      if (function != null)
      {
        control.Text = function;
      }
    }

    public static string EditFunction(string function)
    {
      return EditFunction(function, null);
    }

    public static string EditFunction(string function, Action<Form> dialogInitialization)
    {
      Control control = null;
      LinkLabel linkLabel = null;
      string result = null;

      using (RegularExpressionBuilderDialog b = new RegularExpressionBuilderDialog())
      {
        b.HelpTopic = "ExpressionBuilderDialog.htm";
        b.HelpButton = true;
        b.Expression = function;

        // The dialog control is found by a name held in the string table, and the new link label
        // is laid out against it, so the lines below need it to be found.
        control = b.FindControl(EmbeddedStringTable.LookupString(2504));

        linkLabel = new LinkLabel
        {
          Name = EmbeddedStringTable.LookupString(2521),
          Text = EmbeddedStringTable.LookupString(2531),
          Anchor = AnchorStyles.Bottom | AnchorStyles.Left
        };

        control.Parent.Controls.Add(linkLabel);
        // Shrinks the control by the label height plus the dialog's top padding plus 3 pixels,
        // then puts the label that same gap below the new bottom. With a label height of 17 and
        // top padding of 6, the control loses 26 pixels and the label sits 9 pixels below it.
        control.Height -= linkLabel.Height + b.Padding.Top + 3;
        linkLabel.Top = control.Bottom + b.Padding.Top + 3;
        linkLabel.Left = control.Left;
        // The handler is static, so it is detached again before the dialog is disposed.
        linkLabel.Click += LinkLabel_Click;

        // The callback runs after the link label is added and before the dialog is shown, so it
        // can adjust the finished dialog.
        if (dialogInitialization != null)
        {
          dialogInitialization.Invoke(b);
        }

        // The expression is taken only when Run returns true; otherwise null is returned.
        if (b.Run())
        {
          result = b.Expression;
        }

        linkLabel.Click -= LinkLabel_Click;
      }

      return result;
    }

    public static void EmptyFolder(IntPtr hWnd, string path, bool useRecycleBin)
    {
      // Null, empty or missing paths do nothing.
      if (!String.IsNullOrEmpty(path) && Directory.Exists(path))
      {
        // Confirmation is never asked for; the undo and warning flags are added only when the
        // recycle bin is used.
        ShellOperationFlags flags = ShellOperationFlags.NoConfirmation;

        if (useRecycleBin)
        {
          flags |= ShellOperationFlags.AllowUndo | ShellOperationFlags.WantNukeWarning;
        }

        Shell.EmptyFolder(path, flags);
      }
    }

    public static void FillUserAgentList(ComboBox control)
    {
      try
      {
        // BeginUpdate sits inside the try so the finally block always pairs it with EndUpdate,
        // even when reading the store throws.
        control.BeginUpdate();

        control.Items.Clear();
        Store store = GetUserAgentStore();

        // SeekNext moves to the next row and reports whether one exists; each row adds its first
        // column, and an empty store leaves the list empty after the clear.
        if (store.SeekNext())
        {
          do
          {
            control.Items.Add(store.GetString(0));
          }
          while (store.SeekNext());
        }
      }
      catch (Exception ex)
      {
        // Failures are shown in a dialog and not rethrown; items added before the failure stay in
        // the list.
        ServiceManager.Current.Application.ShowExceptionDialog(ex, Properties.Resources.WebCrawlerUiHelpers_DialogTitle, Properties.Resources.WebCrawlerUiHelpers_FailedToAddUserAgent);
      }
      finally
      {
        control.EndUpdate();
      }
    }

    /// <summary>
    /// Follows the redirect chain starting at the specified uri
    /// </summary>
    /// <param name="settings">The settings used to configure sending requests.</param>
    /// <param name="uri">The initial Uri to query for a redirect chain.</param>
    /// <returns>The final Uri in the redirect chain, or the initial Uri if there were no redirects</returns>
    public static Uri FollowRedirectChain(WebCrawlerProject settings, Uri uri)
    {
      // Caps how many redirects are followed so a redirect loop ends.
      const int MAX_REDIRECT_DEPTH = 25;
      HttpClient httpClient = new HttpClient();
      string location;
      int depth = 0;
      IHttpResponse response = null;

      // The client is configured from the project settings before the first request.
      WebCrawler.InitializeHttpClient(httpClient, settings);

      do
      {
        response = httpClient.Get(uri);

        if (response != null)
        {
          // The response is closed at once; only its status and headers are used afterwards.
          response.Close();
        }

        // A 300 Multiple Choices response is treated as the end of the chain, not as a redirect to
        // follow.
        if (HttpClient.IsRedirectResponse(response) && response.StatusCode != HttpStatusCode.MultipleChoices)
        {
          location = response.Headers["Location"];

          // The depth is counted even when the Location header is empty and the loop then stops.
          depth++;

          if (String.IsNullOrEmpty(location))
          {
            break;
          }

          // The Location value is combined with the current Uri, so relative locations resolve
          // against the page that redirected.
          uri = UriHelpers.CombineUri(uri, location);
        }
        else
        {
          break;
        }
      }
      while (depth < MAX_REDIRECT_DEPTH && response != null && HttpClient.IsRedirectResponse(response) && response.StatusCode != HttpStatusCode.MultipleChoices);

      // After 25 redirects the loop exits with the Uri from the 25th Location header, which has
      // not itself been requested.
      return uri;
    }

    /// <summary>
    /// Gets an image key for the specified content type, adding it to the specified image list if required
    /// </summary>
    /// <param name="contentType">Type of the content.</param>
    /// <param name="localControl"></param>
    /// <param name="imageList">The image list to use.</param>
    /// <param name="defaultKey">The default key.</param>
    /// <returns></returns>
    public static string GetImageKey(string contentType, bool localControl, ImageList imageList, string defaultKey)
    {
      // The default key is returned whenever no extension or icon can be found.
      string result = defaultKey;

      if (localControl && imageList != null && !String.IsNullOrEmpty(contentType))
      {
        string ext = MimeHelpers.GetDefaultExtension(contentType);

        if (String.IsNullOrEmpty(ext))
        {
          // Retries without the x- marker; for example "application/x-foo" is looked up again as
          // "application/foo".
          if (contentType.Contains("x-"))
          {
            ext = MimeHelpers.GetDefaultExtension(contentType.Replace("x-", String.Empty));
          }
        }

        if (!String.IsNullOrEmpty(ext))
        {
          // Keys are extensions with a leading dot, such as ".pdf", so each extension's icon is
          // fetched once per image list and reused by later calls.
          ext = "." + ext;

          if (!imageList.Images.ContainsKey(ext))
          {
            Icon icon;

            icon = ShellIcon.GetFileIcon("test" + ext, ShellIconSize.Small, false);

            // When the shell returns no icon nothing is added and the default key is used, so a
            // later call tries again.
            if (icon != null)
            {
              imageList.Images.Add(ext, icon);
              result = ext;
            }
          }
          else
          {
            result = ext;
          }
        }
      }

      return result;
    }

    public static string GetSkipReasonIconKey(SkipReason reason)
    {
      string result;

      // Reasons not listed here all map to the Other icon key.
      switch (reason)
      {
        case SkipReason.Blacklist:
          result = IconNames.SkipReasonExcluded;
          break;

        case SkipReason.Excluded:
        case SkipReason.NotFound:
        case SkipReason.VersionNotFound:
          result = IconNames.SkipReasonNotModified;
          break;

        default:
          result = IconNames.SkipReasonOther;
          break;
      }

      return result;
    }

    public static ValidationLevels GetUriValidationLevel(WebCrawlerProject project, ValidationLevels baseLevel)
    {
      // For a project whose Uri is not yet validated, the Uri, redirect and user agent checks are
      // added to whatever the caller asked for; otherwise the base level is returned unchanged.
      if (!project.UriValidated)
      {
        baseLevel |= ValidationLevels.Uri | ValidationLevels.Redirects | ValidationLevels.UserAgent;
      }

      return baseLevel;
    }

    public static bool IsPathNonEmpty(string path)
    {
      // A missing path counts as empty; Any stops at the first file or folder found.
      return Directory.Exists(path) && (Directory.EnumerateFiles(path).Any() || Directory.EnumerateDirectories(path).Any());
    }

    public static DialogResult ShowExternalLoginDialog(WebCrawler crawler, WebCrawlerProject project)
    {
      DialogResult result;

      using (ExternalLoginDialog dialog = new ExternalLoginDialog(project))
      {
        result = dialog.ShowDialog();

        // Pending cookies are replaced only on OK; any other result leaves them untouched. Each
        // cookie is trimmed before it is added.
        if (result == DialogResult.OK)
        {
          crawler.PendingCookies.Clear();

          foreach (string cookie in dialog.Cookies)
          {
            crawler.PendingCookies.Add(cookie.Trim());
          }
        }
      }

      return result;
    }

    public static void ShowLinkInfoProperties(Uri uri)
    {
      // A modal dialog is used when no form is active or the active form is itself modal.
      ShowLinkInfoProperties(uri, Form.ActiveForm == null || Form.ActiveForm.Modal);
    }

    public static void ShowLinkInfoProperties(LinkInfo linkInfo)
    {
      ShowLinkInfoProperties(linkInfo, Form.ActiveForm == null || Form.ActiveForm.Modal);
    }

    public static void ShowLinkInfoProperties(Uri uri, bool modal)
    {
      WebCrawlerProject project;

      if (uri == null)
      {
        throw new ArgumentNullException(nameof(uri));
      }

      // The null-conditional gives a null project when there is no current service manager, which
      // leads to the no-project message.
      project = ServiceManager.Current?.GetService<WebCrawlerProject>();

      if (project == null)
      {
        MessageWindow.Show(Properties.Resources.ShowLinkInfoCommand_NoProject, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      else if (!project.LinkMap.ContainsUri(uri))
      {
        // A Uri absent from the link map is reported to the user with the Uri formatted into the
        // message.
        MessageWindow.Show(string.Format(Properties.Resources.ShowLinkInfoCommand_UriNotInMap, uri), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      else
      {
        ShowLinkInfoProperties(project.LinkMap[uri], modal);
      }
    }

    public static void ShowLinkInfoProperties(LinkInfo linkInfo, bool modal)
    {
      Form activeForm;

      if (linkInfo == null)
      {
        throw new ArgumentNullException(nameof(linkInfo));
      }

      // The modal dialog is disposed after Run; the non-modal one is shown and left open.
      if (modal)
      {
        using (LinkInfoPropertiesDialog dialog = new LinkInfoPropertiesDialog(linkInfo))
        {
          dialog.Run();
        }
      }
      else
      {
        // An open non-modal dialog for the same Uri is reused and brought to the front.
        LinkInfoPropertiesDialog dialog = FindLinkInfoProperties(linkInfo);

        if (dialog == null)
        {
          dialog = new LinkInfoPropertiesDialog(linkInfo);

          activeForm = Form.ActiveForm;

          if (activeForm != null)
          {
            dialog.StartPosition = FormStartPosition.Manual;
            // Offsets the new dialog 26 pixels right and down from the active form; a form at
            // (100, 50) puts the dialog at (126, 76).
            dialog.Location = Point.Add(activeForm.Location, new Size(26, 26));
          }

          dialog.Show();
        }
        else
        {
          dialog.BringToFront();
        }
      }
    }

    public static bool ValidateProjectProperties(WebCrawlerProject settings, ValidationLevels levels)
    {
      WebCrawlerProject project;
      bool result;

      project = settings;

      if (project == null)
      {
        throw new ArgumentNullException(nameof(settings));
      }

      // Here result means "a check failed". Each later group runs only while nothing has failed,
      // so checking stops at the first failing group in the order Uri, folder, expressions,
      // redirects, user agent, and the method returns the inverse.
      result = false;

      if ((levels & ValidationLevels.Uri) == ValidationLevels.Uri)
      {
        // The short-circuit means the JavaScript application validator runs only when the Uri
        // validator passes.
        if (!Validator.Validate<UriValidator>(settings) || !Validator.Validate<JavaScriptApplicationValidator>(settings))
        {
          result = true;
        }
      }

      if (!result)
      {
        if ((levels & ValidationLevels.Folder) == ValidationLevels.Folder)
        {
          result = !Validator.Validate<SaveFolderValidator>(settings);
        }
      }

      if (!result)
      {
        if ((levels & ValidationLevels.Expressions) == ValidationLevels.Expressions)
        {
          if (!Validator.Validate<ExpressionValidator>(settings) || !Validator.Validate<RuleCollectionValidator>(settings))
          {
            result = true;
          }
        }
      }

      if (!result)
      {
        if ((levels & ValidationLevels.Redirects) == ValidationLevels.Redirects)
        {
          result = !Validator.Validate<RedirectValidator>(settings);
        }
      }

      if (!result && (levels & ValidationLevels.UserAgent) == ValidationLevels.UserAgent)
      {
        result = !Validator.Validate<UserAgentValidator>(settings);
      }

      return !result;
    }

    public static bool ValidateUrlList(string text)
    {
      bool result;

      // Null or empty text counts as valid.
      if (String.IsNullOrEmpty(text))
      {
        result = true;
      }
      else
      {
        UriListParser parser;

        parser = new UriListParser();

        parser.ParseText(text);

        // The list is valid only when the parser reports no errors; otherwise a beep plays and the
        // error text is shown.
        result = parser.Errors.Count == 0;

        if (!result)
        {
          SystemSounds.Exclamation.Play();

          InformationDialog.ShowDialog(Properties.Resources.ScanpackEditorControl_ErrorsDetected, Properties.Resources.ScanpackEditorControl_Validate, parser.Errors.ToString());
        }
      }

      return result;
    }

    internal static Store GetUserAgentStore()
    {
      // The store is shared by name, and the schema factory gives it a single string column.
      return Store.GetSharedStore("uas", GetUserAgentSchemaImplementation);
    }

    /// <summary>
    /// newIndex applies to the list after removal. For [A, B, C], moving 0 to 2 gives [B, C] then
    /// [B, C, A]; moving 2 to 0 gives [C, A, B].
    /// </summary>
    internal static void MoveItem<T>(IList<T> list, int oldIndex, int newIndex)
    {
      T item;

      item = list[oldIndex];

      list.RemoveAt(oldIndex);
      list.Insert(newIndex, item);
    }

    private static void LinkLabel_Click(object sender, EventArgs e)
    {
      // The body runs through ExceptionManager.PerformAction with a caption and a message taken
      // from resources.
      ExceptionManager.PerformAction(() =>
      {
        StringBuilder builder;
        WebCrawlerProject project;
        Control control;

        builder = new StringBuilder();
        project = ServiceManager.Current.GetService<WebCrawlerProject>();

        // Collects the raw strings of project links that have a Uri and are not external, sorted
        // with the default string comparer, one per line.
        foreach (string link in project.LinkMap.Where(l => l.Uri != null && !project.IsExternalUri(l.Uri)).Select(l => UriHelpers.ToRawString(l.Uri)).OrderBy(x => x))
        {
          builder.AppendLine(link);
        }

        // The link label shares a parent with the builder's controls, so a sibling named
        // "_htmlTextBox" is searched for there and its text is replaced.
        control = ((Control)sender).Parent.FindControl("_htmlTextBox");
        control.Text = builder.ToString();
      }, Properties.Resources.WebCrawlerUiHelpers_EditFunction_LinkLabelClick, Properties.Resources.WebCrawlerUiHelpers_EditFunction_PermissionError);
    }

    private static void EditFile(string fileName, string contentType, Encoding encoding)
    {
      string perceivedType;
      ServiceManager services;

      // A missing file name or file produces a warning and nothing is opened.
      if (String.IsNullOrEmpty(fileName))
      {
        MessageWindow.Warn(EmbeddedStringTable.LookupString(30522), AssemblyHelpers.GetProductName());
        return;
      }

      if (!File.Exists(fileName))
      {
        MessageWindow.Warn(string.Format(EmbeddedStringTable.LookupString(30534), fileName), AssemblyHelpers.GetProductName());
        return;
      }

      // The content type is preferred; the file extension is used only when no content type is
      // known.
      perceivedType = !String.IsNullOrEmpty(contentType)
        ? MimeHelpers.GetPerceivedType(contentType)
        : MimeHelpers.GetPerceivedTypeByExtension(Cyotek.IO.Path.GetExtension(fileName));

      // Files of the perceived type named in the string table open in their associated program
      // instead of the text editor.
      if (perceivedType == EmbeddedStringTable.LookupString(30574))
      {
        ProcessHelpers.StartProcess(fileName);
        return;
      }

      Cursor.Current = Cursors.WaitCursor;

      services = ServiceManager.Current;

      using (TextEditorForm editor = new TextEditorForm { FixedFont = services.Settings.FixedFont })
      {
        // The file is read with the link's encoding, and the editor is shown modally over the main
        // form and disposed afterwards.
        editor.OpenFile(fileName, encoding);
        editor.ShowDialog(services.Application.MainForm);
      }
    }

    private static LinkInfoPropertiesDialog FindLinkInfoProperties(LinkInfo linkInfo)
    {
      // Matches an open properties dialog whose link has an equal Uri.
      return Application.OpenForms.Find<LinkInfoPropertiesDialog>(e => e.Link.Uri.Equals(linkInfo.Uri));
    }

    private static StoreSchema GetUserAgentSchemaImplementation()
    {
      return new StoreSchema(new[] { new StoreColumn(UserAgentStoreUserAgentColumn, typeof(string)) });
    }

    #endregion
  }
}
