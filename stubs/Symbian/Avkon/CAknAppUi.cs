// Stand-in for the phone's application UI and its view server (Symbian.Avkon.CAknAppUi): there
// is no other application here to switch to, so it records the view it activates and prints one
// line naming it.
namespace Symbian.Avkon
{
	using System;

	public class CAknAppUi
	{
		private static readonly CAknAppUi instance = new CAknAppUi();
		private TVwsViewId activeView;

		public static CAknAppUi Instance
		{
			get { return instance; }
		}

		public TVwsViewId ActiveView
		{
			get { return this.activeView; }
		}

		public void ActivateView(TVwsViewId viewId)
		{
			this.activeView = viewId;
			Console.WriteLine("View server: activated view 0x{0:X8}/{1}", viewId.AppUid, viewId.ViewUid);
		}
	}
}
