namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Represents the method that will handle to load the value of a <see cref="IProperty"/>
  /// </summary>
  /// <param name="property">The <see cref="IProperty"/> object associated with this event.</param>
  public delegate void LoadPropertyValueDelegate(IProperty property);
}
