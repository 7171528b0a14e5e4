namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Represents the method that will handle to save the value of a <see cref="IProperty"/>
  /// </summary>
  /// <param name="property">The <see cref="IProperty"/> object associated with this event.</param>
  public delegate void SavePropertyValueDelegate(IProperty property);
}
