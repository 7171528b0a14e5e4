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
