/*
 * On click, opens the cover panel's coupon manager, disables the panel's buttons and clears the
 * coupon input field.
 */
using UnityEngine;

public class NGUI_CoverCoupon : MonoBehaviour
{
    void OnClick()
    {
        Debug.Log("coupon click");
        MonoSingleton<NGUI_CoverPanel>.instance.m_couponMgr.SetActive(true);
        MonoSingleton<NGUI_CoverPanel>.instance.EnableButtons(false);
        MonoSingleton<NGUI_CoverPanel>.instance.m_couponInput.GetComponent<UIInput>().value = "";
    }
}
