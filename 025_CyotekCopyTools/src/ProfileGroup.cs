/*
 * A named group with a stable id and its own add-in settings, which can be read from and written
 * to XML. A new group gets a fresh id and empty settings. Any property change in the settings
 * object is raised again as a change of the group, so a collection watching groups notices it.
 */
using System;
using System.ComponentModel;
using Cyotek.Xml;
using System.Xml;

namespace Cyotek.CopyTools
{
  public class ProfileGroup : PropertyNotificationObject, IXmlPersistance
  {
    #region Instance Fields

    private AddinSettings _addinSettings;

    private Guid _id;

    private string _name;

    #endregion Instance Fields

    #region Constructors

    public ProfileGroup()
    {
      this.Id = Guid.NewGuid();
      this.AddinSettings = new AddinSettings();
    }

    #endregion Constructors

    #region Properties

    public virtual AddinSettings AddinSettings
    {
      get { return _addinSettings; }
      set
      {
        // The settings object is hooked only when UpdateAssignment reports that the assignment
        // went through.
        if (this.UpdateAssignment(ref _addinSettings, value, nameof(_addinSettings)))
        {
          _addinSettings.PropertyChanged += _addinSettings_PropertyChanged;
        }
      }
    }

    public virtual Guid Id
    {
      get { return _id; }
      set { this.UpdateAssignment(ref _id, value, nameof(_id)); }
    }

    public string Name
    {
      get { return _name; }
      set { this.UpdateAssignment(ref _name, value, nameof(_name)); }
    }

    #endregion Properties

    #region Methods

    private void _addinSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The settings' own event arguments are passed on unchanged, so listeners see the inner
      // property name.
      this.OnPropertyChanged(e);
    }

    void IXmlPersistance.Read(string basePath, XmlNode node)
    {
      // Assigning through the properties raises change notifications for the values read.
      this.Id = node.AttributeAsGuid("id");
      this.Name = node.AttributeAsString("name");

      ((IXmlPersistance)this.AddinSettings).Read(basePath, node.SelectSingleNode("addinSettings"));
    }

    void IXmlPersistance.Write(string basePath, XmlWriter writer)
    {
      // Id and name are written as attributes, so the caller must already have started the group's
      // element before calling Write.
      writer.WriteAttributeString("id", this.Id);
      writer.WriteAttributeString("name", this.Name);

      ((IXmlPersistance)this.AddinSettings).Write(basePath, writer);
    }

    #endregion Methods
  }
}
