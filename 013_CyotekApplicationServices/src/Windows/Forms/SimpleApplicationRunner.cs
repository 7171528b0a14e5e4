/*
 * Hosts a WinForms application: the constructor sets up rendering, exception handling, assembly
 * resolution and the session, then Run shows a main form and saves the session once it closes.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Cyotek.Collections;
using Cyotek.ExceptionHandler;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public sealed class SimpleApplicationRunner
  {
    #region Constructors

    public SimpleApplicationRunner()
    {
      System.Windows.Forms.Application.EnableVisualStyles();
      // Must run before any window is created, so the runner has to be built before any form.
      System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

      ExceptionManager.Attach();

      this.ResolvePaths = new Cyotek.Collections.Collection<string>();
      // Failed assembly loads are retried against ResolvePaths; paths added after construction are
      // still seen because the same collection is passed on each resolve.
      AppDomain.CurrentDomain.AssemblyResolve += this.Resolver;

      Session.Initialize();

      Session.ApplyCeipSettingsToJournal();
    }

    #endregion

    #region Properties

    public Cyotek.Collections.Collection<string> ResolvePaths { get; private set; }

    #endregion

    #region Methods

    public void Run(string typeName)
    {
      Type type;
      Form instance;

      // Throws if the type can't be found; the type needs a public parameterless constructor and
      // must be a Form, or the cast fails.
      type = Type.GetType(typeName, true);
      instance = (Form)Activator.CreateInstance(type);

      this.Run(instance);
    }

    public void Run(Form form)
    {
      // Blocks until the form closes.
      System.Windows.Forms.Application.Run(form);

      Session.Save();
    }

    private Assembly Resolver(object sender, ResolveEventArgs args)
    {
      return AssemblyResolver.Resolve(args.Name, this.ResolvePaths);
    }

    #endregion
  }
}
