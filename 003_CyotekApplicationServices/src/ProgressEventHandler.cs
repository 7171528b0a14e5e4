namespace Cyotek.ApplicationServices {
  /// <summary>
  /// Represents a method that will handle a progress related event
  /// </summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="e">A <see cref="ProgressEventArgs"/> object that contains the event data.</param>
  public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
}
