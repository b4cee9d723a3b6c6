/*
 * Forwards share requests to the Android plug-in through AndroidHandle.Call, passing the text and
 * the ShareType as its integer value.
 */
namespace LorveRo
{
	public enum ShareType
	{
		ShareExcavator,
	}

	/// <summary>
	/// Umeng sharing, through the Android plug-in.
	/// </summary>
	public class XQUMengSocial
	{
		static XQUMengSocial _instance = null;
		public static XQUMengSocial instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new XQUMengSocial();
				}
				return _instance;
			}
		}

		public void openShare(string text, ShareType type)
		{
			// The cast sends 0 for ShareExcavator, the enum's only member.
			AndroidHandle.Call("openShare", text, (int)type);
		}
	}
}
