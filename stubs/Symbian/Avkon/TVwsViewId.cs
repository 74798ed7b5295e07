// Stand-in for the phone's Symbian.Avkon.TVwsViewId binding: names a view of an application.
namespace Symbian.Avkon
{
	public struct TVwsViewId
	{
		private int appUid;
		private int viewUid;

		public TVwsViewId(int appUid, int viewUid)
		{
			this.appUid = appUid;
			this.viewUid = viewUid;
		}

		public int AppUid
		{
			get { return this.appUid; }
		}

		public int ViewUid
		{
			get { return this.viewUid; }
		}
	}
}
