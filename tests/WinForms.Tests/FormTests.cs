using System;
using System.Threading;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using Xunit;

namespace WinForms.Tests
{
  public class FormTests
  {
    [Fact]
    public void FormGivesTheFocusBackWhenADialogCloses()
    {
      using (CyotekForm form = new CyotekForm())
      using (Form dialog = new Form())
      {
        System.Windows.Forms.ListView listView = new System.Windows.Forms.ListView { Dock = DockStyle.Fill };

        form.Controls.Add(listView);
        form.Show();
        listView.Focus();
        dialog.Controls.Add(new Button());
        dialog.Shown += (sender, e) => dialog.BeginInvoke(new MethodInvoker(dialog.Close));
        dialog.ShowDialog(form);

        Assert.True(listView.ContainsFocus);
      }
    }

    [Fact]
    public void SplashScreenClosesWithoutEndingTheApplication()
    {
      bool exited = false;
      EventHandler onExit = (sender, e) => exited = true;

      Application.ApplicationExit += onExit;
      try
      {
        SplashScreen.Show();
        Assert.True(SplashScreen.Close());
        // under Mono the end of a second message loop would raise ApplicationExit shortly after
        Thread.Sleep(500);
      }
      finally
      {
        Application.ApplicationExit -= onExit;
      }

      Assert.False(exited);
    }
  }
}
