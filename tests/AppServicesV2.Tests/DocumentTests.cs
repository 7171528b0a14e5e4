/*
 * Follows one text document through open, edit, save and close in an unattended application,
 * recording the application's document events in order. The document and file type registries are
 * filled from the assembly of TextDocument so that Open can match the .txt file. The temp file is
 * deleted whether or not the checks pass.
 */
using System.Collections.Generic;
using System.IO;
using Cyotek.ApplicationServices;
using Xunit;

namespace AppServicesV2.Tests
{
  public class DocumentTests
  {
    [Fact]
    public void DocumentOpensChangesSavesAndCloses()
    {
      string fileName;
      List<string> events;

      fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
      File.WriteAllText(fileName, "first");
      events = new List<string>();

      try
      {
        using (TestApplication application = new TestApplication(StartupMode.Unattended, new TypeInjector()))
        {
          TextDocument document;

          application.Configuration.DocumentRegistry.RegisterAssembly(typeof(TextDocument).Assembly);
          application.Configuration.FileTypeRegistry.RegisterAssembly(typeof(TextDocument).Assembly);
          application.DocumentOpened += (s, e) => events.Add("opened");
          application.DocumentChanged += (s, e) => events.Add("changed");
          application.DocumentSaved += (s, e) => events.Add("saved");
          application.DocumentClosed += (s, e) => events.Add("closed");

          document = (TextDocument)application.Open(fileName);

          Assert.Equal("first", document.Text);
          Assert.Same(document, application.Documents[document.Name]);

          // The expected event list holds two changed entries across this edit and the save that
          // follows.
          document.Text = "second";
          Assert.True(document.IsDirty);
          Assert.True(document.Save());
          Assert.False(document.IsDirty);
          // The document is clean by now, so closing with SaveChanges.Ask is expected to succeed
          // and leave no open documents.
          Assert.True(application.Documents.Close(document, SaveChanges.Ask));

          Assert.Equal("second", File.ReadAllText(fileName));
          Assert.Equal(0, application.Documents.Count);
          Assert.Equal(new[] { "opened", "changed", "changed", "saved", "closed" }, events);
        }
      }
      finally
      {
        File.Delete(fileName);
      }
    }
  }
}
