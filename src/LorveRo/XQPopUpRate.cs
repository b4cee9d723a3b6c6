namespace LorveRo
{
	/// <summary>
	/// The store's rating page and short toasts, through the Android plug-in.
	/// </summary>
	public class XQPopUpRate
	{
		static XQPopUpRate _instance = null;
		public static XQPopUpRate instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new XQPopUpRate();
				}
				return _instance;
			}
		}

		public void openRateLink()
		{
			AndroidHandle.Call("openRateLink");
		}

		public void showToast(string text)
		{
			AndroidHandle.Call("showToast", text);
		}
	}
}
