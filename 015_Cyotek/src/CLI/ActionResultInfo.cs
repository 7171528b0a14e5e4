namespace Cyotek.CLI;

/// <summary>
///   Provides information about the result of an action.
/// </summary>
public sealed class ActionResultInfo
{
  #region Fields

  /// <summary>
  /// These three hold the shared results and are always assigned in the static constructor before
  /// first use.
  /// </summary>
  private static readonly ActionResultInfo _failed;
  private static readonly ActionResultInfo _skipped;
  private static readonly ActionResultInfo _success;

  #endregion Fields

  #region Constructors

  /// <summary>
  ///   Initializes a new instance of the <see cref="ActionResultInfo"/> class.
  /// </summary>
  public ActionResultInfo()
  {
  }

  /// <summary>
  ///   Initializes a new instance of the <see cref="ActionResultInfo"/> class.
  /// </summary>
  /// <param name="result">The result of an operation.</param>
  public ActionResultInfo(ActionResult result)
    : this(result, null)
  {
  }

  /// <summary>
  ///   Initializes a new instance of the <see cref="ActionResultInfo"/> class.
  /// </summary>
  /// <param name="result">The result of an operation.</param>
  /// <param name="message">An optional message.</param>
  public ActionResultInfo(ActionResult result, string message)
    : this()
  {
    // Both properties are get-only, so these values are fixed after construction.
    this.Result = result;
    this.Message = message;
  }

  static ActionResultInfo()
  {
    // The shared instances are built once here; since Message and Result are get-only, no caller
    // can alter them, so handing out the same object every time is sound.
    ActionResultInfo._failed = new ActionResultInfo(ActionResult.Failed);
    ActionResultInfo._skipped = new ActionResultInfo(ActionResult.Skipped);
    ActionResultInfo._success = new ActionResultInfo(ActionResult.Success);
  }

  #endregion Constructors

  #region Properties

  /// <summary>
  ///   Gets a result that indicates the action failed.
  /// </summary>
  /// <returns>A shared instance of the <see cref="ActionResultInfo"/> class.</returns>
  public static ActionResultInfo Failed
  {
    // Returns the same instance on every call, so comparing by reference against Failed works.
    get { return ActionResultInfo._failed; }
  }

  /// <summary>
  ///   Gets a result that indicates the action was skipped.
  /// </summary>
  /// <returns>A shared instance of the <see cref="ActionResultInfo"/> class.</returns>
  public static ActionResultInfo Skipped
  {
    get { return ActionResultInfo._skipped; }
  }

  /// <summary>
  ///   Gets a result that indicates the action was successful.
  /// </summary>
  /// <returns>A shared instance of the <see cref="ActionResultInfo"/> class, with the result values set.</returns>
  public static ActionResultInfo Success
  {
    get { return ActionResultInfo._success; }
  }

  /// <summary>
  ///   Gets an additional message.
  /// </summary>
  /// <value>The message.</value>
  public string Message { get; }

  /// <summary>
  ///   Gets the result of the operation.
  /// </summary>
  /// <value>The result of the operation, see <see cref="ActionResult"/> for a list of possible values.</value>
  public ActionResult Result { get; }

  #endregion Properties
}
