namespace LorveRo
{
	/// <summary>
	/// A full-screen ad (XQFullVedio or XQInsert), as XQFullInsert hands it out.
	/// </summary>
	public interface XQFullHandle
	{
		void initAD();
		bool haveAD();
		void showAD(XQFullInsert.VedioFuncDelegate finishFunc = null);
		void clickAD();
	}
}
