/*
 * Proxy configuration object that implements the HTTP layer's IProxySettings. Every setter passes
 * the new value and the property name to the base class's UpdateAssignment instead of assigning
 * the field directly. Clone builds a fresh instance by going through those same setters, and gives
 * the copy its own bypass array.
 */
namespace Cyotek.Web.Crawler
{
  public class ProxySettings : PropertyNotificationObject, Cyotek.Net.Http.IProxySettings
  {
    # region Fields

    private string _address;

    private string[] _bypassList;
    private bool _bypassOnLocal;
    private string _domain;
    private string _password;
    private int _port;
    private bool _useDefaultCredentials;
    private bool _useProxy;
    private string _userName;
    private bool _useSystemProxy;

    #endregion Fields

    # region Constructors

    /// <summary>
    /// The defaults are port 80 and an empty bypass list. Every other field keeps its type default,
    /// so UseProxy and UseSystemProxy start false and the address and credentials start null.
    /// </summary>
    public ProxySettings()
    {
      this._port = 80;
      this._bypassList = Collections.EmptyArray<string>.Empty;
    }

    #endregion Constructors

    #region Properties

    public virtual string Address
    {
      get { return this._address; }
      set
      {
        // The property name passed here must match the property's real name, so that anything
        // keyed on the name from UpdateAssignment refers to the right property.
        const string PROPERTY = "Address";

        this.UpdateAssignment(ref this._address, value, PROPERTY);
      }
    }

    public string[] BypassList
    {
      // The getter never returns null: if the field has been set to null, readers get the shared
      // empty array instead.
      get { return this._bypassList ?? Collections.EmptyArray<string>.Empty; }
      set
      {
        const string PROPERTY = "BypassList";

        this.UpdateAssignment(ref this._bypassList, value, PROPERTY);
      }
    }

    public virtual bool BypassOnLocal
    {
      get { return this._bypassOnLocal; }
      set
      {
        const string PROPERTY = "BypassOnLocal";

        this.UpdateAssignment(ref this._bypassOnLocal, value, PROPERTY);
      }
    }

    public virtual string Domain
    {
      get { return this._domain; }
      set
      {
        const string PROPERTY = "Domain";

        this.UpdateAssignment(ref this._domain, value, PROPERTY);
      }
    }

    public virtual string Password
    {
      get { return this._password; }
      set
      {
        const string PROPERTY = "Password";

        this.UpdateAssignment(ref this._password, value, PROPERTY);
      }
    }

    public virtual int Port
    {
      get { return this._port; }
      set
      {
        const string PROPERTY = "Port";

        this.UpdateAssignment(ref this._port, value, PROPERTY);
      }
    }

    public bool UseDefaultCredentials
    {
      get { return this._useDefaultCredentials; }
      set
      {
        const string PROPERTY = "UseDefaultCredentials";

        this.UpdateAssignment(ref this._useDefaultCredentials, value, PROPERTY);
      }
    }

    public virtual bool UseProxy
    {
      get { return this._useProxy; }
      set
      {
        const string PROPERTY = "UseProxy";

        this.UpdateAssignment(ref this._useProxy, value, PROPERTY);
      }
    }

    public virtual string UserName
    {
      get { return this._userName; }
      set
      {
        const string PROPERTY = "UserName";

        this.UpdateAssignment(ref this._userName, value, PROPERTY);
      }
    }

    public bool UseSystemProxy
    {
      get { return this._useSystemProxy; }
      set
      {
        const string PROPERTY = "UseSystemProxy";

        this.UpdateAssignment(ref this._useSystemProxy, value, PROPERTY);
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Clone reads the fields and assigns them through the public setters of a new object, so the
    /// new object goes through UpdateAssignment as it is filled.
    /// </summary>
    public ProxySettings Clone()
    {
      return new ProxySettings
      {
        UserName = this._userName,
        Password = this._password,
        Address = this._address,
        BypassOnLocal = this._bypassOnLocal,
        Domain = this._domain,
        Port = this._port,
        UseProxy = this._useProxy,
        UseSystemProxy = this._useSystemProxy,
        UseDefaultCredentials = this._useDefaultCredentials,
        BypassList = this._bypassList != null ? (string[])this._bypassList.Clone() : null
      };
    }

    #endregion
  }
}
