/*
 * Asks the application to open a file with another handler and reports each way this can fail. A
 * missing file shows one warning and a null result from OpenWith shows another. Any exception
 * thrown by OpenWith is displayed through MessageWindow instead of propagating.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class OpenWithDocumentCommand : Command
  {
    public OpenWithDocumentCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(4944))
    {
      this.Accelerator = 'n';
    }

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      string fileName;

      fileName = string.Empty;

      if (!File.Exists(fileName))
      {
        MessageBox.Show(string.Format(StringResourceLoader.LookupString(4939), fileName), base.Application.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      else
      {
        try
        {
          // A null return from OpenWith is treated as a failure to open the file.
          if (base.Application.OpenWith(fileName) == null)
          {
            MessageBox.Show(string.Format(StringResourceLoader.LookupString(4882), fileName), base.Application.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          }
        }
        catch (Exception ex)
        {
          Cyotek.Windows.Forms.MessageWindow.Show(ex);
        }
      }
    }
  }
}
