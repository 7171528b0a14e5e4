/*
 * Lets the user edit the project's authentication credentials as a list, working on a cloned copy
 * so that changes reach the project only when WriteSettings runs. ReadSettings clones the
 * project's collection into Collection. The overrides then supply the list columns, the row text,
 * a validity rule, and one reused embedded editor that a selected entry is bound to. WriteSettings
 * replaces the project's entries with clones of the edited ones inside a single update lock.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Web.Crawler.Ui.Properties;
using Cyotek.Web.Crawler.Ui.Resources;
using Cyotek.Windows.Forms;
using ListView = System.Windows.Forms.ListView;

namespace Cyotek.Web.Crawler.Ui;

public class AuthenticationCredentialsCollectionEditor : CollectionEditorBase<AuthenticationCredentialCollection, AuthenticationCredential>
{
  #region Fields

  private AuthenticationCredentialEditor _editor;

  #endregion Fields

  #region Constructors

  public AuthenticationCredentialsCollectionEditor()
  {
    this.ShowCheckBoxes = false;
  }

  #endregion Constructors

  #region Properties

  [DefaultValue(false)]
  public override bool ShowCheckBoxes
  {
    get => base.ShowCheckBoxes;
    set => base.ShowCheckBoxes = value;
  }

  #endregion Properties

  #region Methods

  public override void ReadSettings()
  {
    base.ReadSettings();
    // Cloning means that edits made in the list are dropped unless WriteSettings copies them back.
    this.Collection = this.Settings.AuthenticationCredentials.Clone();
  }

  public override void WriteSettings()
  {
    base.WriteSettings();

    var source = Collection;
    var destination = this.Settings.AuthenticationCredentials;

    // The project's list is cleared and refilled inside one update lock. IsUpdatePending is set
    // before the lock is disposed so that the batch is flagged as a change.
    using (var updateLock = destination.LockUpdates())
    {
      destination.Clear();

      for (var i = 0; i < source.Count; i++)
      {
        // Each entry is cloned again, so the project and this editor do not share credential
        // instances after saving.
        destination.Add(source[i].Clone());
      }

      updateLock.IsUpdatePending = true;
    }
  }

  protected override Control CreateEmbeddedEditor()
  {
    // The editor is built once and rebuilt only after disposal. EditItem writes to _editor
    // directly, so it depends on this method having run first.
    if (_editor == null || _editor.IsDisposed)
    {
      _editor = new AuthenticationCredentialEditor
      {
        Project = this.Settings
      };
    }

    return _editor;
  }

  protected override void EditItem(AuthenticationCredential item)
  {
    _editor.Credentials = item;
  }

  protected override void InitializeListView(ListView control)
  {
    var columns = control.Columns;

    columns.Add(new ColumnHeader
    {
      Text = Strings.AuthenticationCredentialsColumnHeader_Filter,
      Width = 240
    });
    columns.Add(new ColumnHeader
    {
      Text = Strings.AuthenticationCredentialsColumnHeader_Username,
      Width = 180
    });
  }

  protected override bool IsValid(AuthenticationCredential item)
  {
    // An empty Uri is valid. Otherwise the default expression service must accept the Uri as an
    // expression.
    return string.IsNullOrEmpty(item.Uri) || DefaultExpressionService.Default.IsExpression(item.Uri);
  }

  protected override void UpdateItem(ListViewItem displayItem, AuthenticationCredential item)
  {
    displayItem.ImageKey = ArtKeys.General.Filter;
    displayItem.Text = item.Uri;
    // SubItems[1] is the username column, which InitializeListView adds second.
    displayItem.SubItems[1].Text = item.UserName;
  }

  #endregion Methods
}
