using System;
using System.Reflection;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Helpers of the registries: creating components for an application and writing errors to
  /// the application's error log.
  /// </summary>
  public static class ApplicationSupport
  {
    #region Methods

    public static T CreateComponent<T>(Type type, IApplication application)
    {
      return CreateInstance<T>(type, application);
    }

    public static T CreateInstance<T>(Type type, IApplication application)
    {
      ConstructorInfo constructor;
      object result;

      // Components take their application in the constructor; a parameterless one is given it
      // afterwards.
      constructor = type.GetConstructor(new[] { typeof(IApplication) });

      if (constructor != null)
      {
        result = constructor.Invoke(new object[] { application });
      }
      else
      {
        result = Activator.CreateInstance(type);

        if (result is IApplicationComponent component)
        {
          component.Application = application;
        }
      }

      return (T)result;
    }

    public static void WriteErrorLog(IApplication application, Exception exception)
    {
      WriteErrorLog(application, exception.GetBaseException().Message);
    }

    public static void WriteErrorLog(IApplication application, string message)
    {
      ILogCollection logs;

      logs = application?.Logs;

      if (logs != null)
      {
        logs.TryWriteLine(LogNames.Error, message);
      }
      else
      {
        System.Diagnostics.Trace.WriteLine(message);
      }
    }

    #endregion
  }
}
