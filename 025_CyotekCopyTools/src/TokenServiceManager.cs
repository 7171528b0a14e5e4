/*
 * Holds an ordered list of token replacement services and runs strings through them. Register
 * allows at most one service per concrete type. Replace passes the output of each matching service
 * to the next, so registration order decides which service sees the text first.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.CopyTools
{
  public sealed class TokenServiceManager
  {
    #region Instance Fields

    /// <summary>
    /// This lock is static, so one lock is shared by every manager instance.
    /// </summary>
    private static readonly object _instanceLock = new object();
    private readonly List<ITokenReplacementService> _services;

    #endregion Instance Fields

    #region Constructors

    public TokenServiceManager()
    {
      _services = new List<ITokenReplacementService>(4);
    }

    public TokenServiceManager(IEnumerable<ITokenReplacementService> services)
    {
      _services = new List<ITokenReplacementService>(services);
    }

    #endregion Constructors

    #region Methods

    public bool ContainsTokens(string value)
    {
      bool result;

      result = false;

      if (!string.IsNullOrEmpty(value))
      {
        for (int i = 0; i < _services.Count; i++)
        {
          ITokenReplacementService service;

          service = _services[i];

          // A service counts when both its start and end markers appear anywhere in the value, in
          // either order.
          if (value.Contains(service.TokenStart) && value.Contains(service.TokenEnd))
          {
            result = true;
            break;
          }
        }
      }

      return result;
    }

    public void Register(ITokenReplacementService service)
    {
      lock (_instanceLock)
      {
        if (!this.IsTypeRegistered(service))
        {
          _services.Add(service);
        }
      }
    }

    public string Replace(string value, Profile profile)
    {
      for (int i = 0; i < _services.Count; i++)
      {
        ITokenReplacementService service;

        service = _services[i];

        if (value.Contains(service.TokenStart) && value.Contains(service.TokenEnd))
        {
          value = service.Replace(profile, value);
        }
      }

      return value;
    }

    public void Reset()
    {
      lock (_instanceLock)
      {
        for (int i = 0; i < _services.Count; i++)
        {
          // Resets each registered service, in registration order.
          _services[i].Reset();
        }
      }
    }

    private bool IsTypeRegistered(ITokenReplacementService service)
    {
      bool result;
      RuntimeTypeHandle serviceType;

      serviceType = service.GetType().TypeHandle;
      result = false;

      for (int i = 0; i < _services.Count; i++)
      {
        // This compares exact runtime types, so an instance of a subclass of a registered type is
        // still added.
        if (serviceType.Equals(_services[i].GetType().TypeHandle))
        {
          result = true;
          break;
        }
      }

      return result;
    }

    #endregion Methods
  }
}
