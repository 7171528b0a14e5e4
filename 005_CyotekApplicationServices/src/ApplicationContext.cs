namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Defines the initial entry point of an application.
  /// </summary>
  /// <remarks>
  /// This class is used to define the initial startup of an application and should be inherited by your entry point classes.
  /// </remarks>
  public abstract class ApplicationContext
  {
    #region Constructors

    protected ApplicationContext()
    {
      // The resolver is registered in the base constructor so derived constructors can already
      // load plugin assemblies.
      Cyotek.PluginManager.InitializeAssemblyResolver();
    }

    #endregion

    #region Methods

    public void AddAssemblyPath(string path)
    {
      PluginManager.AddAssemblyPath(path);
    }

    protected virtual void OnInitialized(IApplication application)
    {
    }

    #endregion
  }
}
