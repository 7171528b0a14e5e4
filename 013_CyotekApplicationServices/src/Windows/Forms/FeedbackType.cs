namespace Cyotek.ApplicationServices.Windows.Forms
{
	/// <summary>
	/// Defines the type of feedback being sent.
	/// </summary>
	public enum FeedbackType
	{
		/// <summary>
		/// No feedback.
		/// </summary>
		None,

		/// <summary>
		/// Positive feedback.
		/// </summary>
		Smile,

		/// <summary>
		/// Negative feedback.
		/// </summary>
		Frown
	}
}
