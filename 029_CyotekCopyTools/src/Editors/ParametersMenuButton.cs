/*
 * Fills its drop-down lazily on the first click: environment tokens at the top level, then a
 * separator and a Variables submenu of environment variable tokens. Each item shows a token name
 * and keeps it in Tag, with a preview of the value beside it.
 */
using System;
using System.ComponentModel;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Editors
{
  [ToolboxItem(false)]
  public class ParametersMenuButton : MenuButton
  {
    #region Protected Methods

    protected override void OnClick(EventArgs e)
    {
      // An empty collection marks the first click, so the menu is built only once.
      if (this.Items.Count == 0)
      {
        this.PopulateMenu(this.Items, new EnvironmentTokenService());

        MenuButtonItem variableSubItem;

        variableSubItem = new MenuButtonItem
        {
          Text = "Variables"
        };
        this.Items.Add(new MenuButtonItem
        {
          Text = "-"
        });
        this.Items.Add(variableSubItem);

        this.PopulateMenu(variableSubItem.Items, new EnvironmentVariableTokenReplacementService());
      }

      base.OnClick(e);
    }

    #endregion Protected Methods

    #region Private Methods

    private void PopulateMenu(MenuButtonCollection items, ITokenReplacementService service)
    {
      foreach (Token token in service)
      {
        MenuButtonItem menuItem;
        string value;

        // Value previews are cut by Truncate to 50 characters before being wrapped in parentheses.
        value = token.Value.Truncate(50);

        menuItem = new MenuButtonItem
        {
          Text = token.Name,
          Tag = token.Name,
          ShortcutKeyDisplayString = $"({value})"
        };

        items.Add(menuItem);
      }
    }

    #endregion Private Methods
  }
}
