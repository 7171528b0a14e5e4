/*
 * Carries the LinkInfo of one checked link to LinkProcessed handlers; the constructor sets the
 * link, and it stays read-only afterwards.
 */
namespace Cyotek.WebCopy.LinkChecker
{
	internal sealed class LinkEventArgs : System.EventArgs
	{
		#region Fields

		private Cyotek.Web.Crawler.LinkInfo _link;

		#endregion

		#region Constructors

		public LinkEventArgs(Cyotek.Web.Crawler.LinkInfo link) => this.Link = link;

		#endregion

		#region Properties

		public Cyotek.Web.Crawler.LinkInfo Link
		{
			get { return this._link; }
			private set { this._link = value; }
		}
		#endregion
	}
}
