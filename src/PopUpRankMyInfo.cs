/*
 * Declares the Unity UI references and warning-message strings for this popup, plus two static
 * fields whose values every instance of the class shares.
 */
using UnityEngine;

public partial class PopUpRankMyInfo : MonoBehaviour
{

	public UIButton m_ButtonOK;
	public GameObject generateName = null;
	public UIInput m_Input = null;
	public UILabel m_LabelWarn;

	private string WARN_LOADING;
	private string WARN_TYPE;
	private string WARN_NOUSER;
	private string WARN_ERROR;
	private string WARN_TIMEOUT;

	private static int m_GenerateIndex = 0;
	private static PopUpRankMyInfo _instance;
}
