/*
 * Sets up one gold-pack button in the shop from its m_iIndex and starts a purchase when it is
 * clicked. Awake finds the title, currency mark, price and optional sale children. It then chooses
 * the sale tags, the currency sprite and the mirrored layout from GameConfig.m_gameLanguage.
 * Finally it shows the gold amount and price from the GoldPrice.m_GoldPrice row for this index.
 * OnClick plays the button sound, shows the GoldShop shadow and hands the index to the pay
 * manager's OnPay.
 */
using UnityEngine;

public class AGoldShopButton : MonoBehaviour {
    /// <summary>
    /// Indexes the six-entry GoldPrice.m_GoldPrice table (0–5) and is passed to OnPay. Awake reads
    /// it, so it has to be set on the prefab or in the inspector before the object wakes.
    /// </summary>
    public int m_iIndex = 0;
    private GameObject _SpriteTitle;
    private GameObject _SpriteCurrency;
    private GameObject _SpritePrice;
    private GameObject m_sale;
    void Awake() {
        _SpriteTitle = transform.Find("Title").gameObject;
        _SpriteCurrency = transform.Find("Mark").gameObject;
        // Money is a child of Mark, so the price moves with the currency mark, and the price
        // positions set below are relative to the mark.
        _SpritePrice = transform.Find("Mark/Money").gameObject;
        // The sale tag is optional, so m_sale stays null on buttons without a "Sale" child and
        // every tag write below checks for that.
        if (transform.Find("Sale") != null) {
            m_sale = transform.Find("Sale").gameObject;

        }
		// In CN, indices 3–5 get sale tags, but 4 and 5 then deactivate the whole button, so only
		// index 3's "10%" tag can be seen.
		if (GameConfig.m_gameLanguage == GameLanguage.CN) {
			if (m_iIndex == 3 && m_sale != null) {
				NGUITools.SetSprite(m_sale, "10%");
			}
			if (m_iIndex == 4 && m_sale != null) {
				NGUITools.SetSprite(m_sale, "30%");
			}

			if (m_iIndex == 5 && m_sale != null) {
				NGUITools.SetSprite(m_sale, "50%");
			}
			if (m_iIndex == 4 || m_iIndex == 5) {
				this.gameObject.SetActive(false);
			}
		} 


		// In EN the same tags are set and no button is hidden, so all six packs stay visible.
		if (GameConfig.m_gameLanguage == GameLanguage.EN) {
            if (m_iIndex == 3 && m_sale != null) {
                NGUITools.SetSprite(m_sale, "10%");
            }
            if (m_iIndex == 4 && m_sale != null) {
                NGUITools.SetSprite(m_sale, "30%");
            }

            if (m_iIndex == 5 && m_sale != null) {
                NGUITools.SetSprite(m_sale, "50%");
            }
        }
        if (GameConfig.m_gameLanguage == GameLanguage.CN) {
            NGUITools.SetSprite(_SpriteCurrency, "rmb");
        } else if (GameConfig.m_gameLanguage == GameLanguage.EN) {
            NGUITools.SetSprite(_SpriteCurrency, "doller");
        }
        // The two layouts mirror each other. EN puts the mark at x -36 with the price at +46 from
        // it, and CN flips both signs, so the price sits on the opposite side of the currency
        // sign.
        if (GameConfig.m_gameLanguage == GameLanguage.EN) {
            if (_SpritePrice) {
                _SpritePrice.transform.localPosition = new Vector3(46.0f, 0, 0);
            }
            if (_SpriteCurrency) {
                _SpriteCurrency.transform.localPosition = new Vector3(-36.0f, -89.0f, 0);
            }
        }
        if (GameConfig.m_gameLanguage == GameLanguage.CN) {
            if (_SpriteCurrency) {
                _SpriteCurrency.transform.localPosition = new Vector3(36.0f, -89.0f, 0);
            }
            if (_SpritePrice) {
                _SpritePrice.transform.localPosition = new Vector3(-46.0f, 0, 0);
            }
        }
        // Numbers are drawn as sprites named after their ToString text. For example, index 3 uses
        // sprite "22000" for the title, and its price 20.0f becomes "20".
        NGUITools.SetSprite(_SpriteTitle, GoldPrice.m_GoldPrice[m_iIndex].nGold.ToString());
        NGUITools.SetSprite(_SpritePrice, GoldPrice.m_GoldPrice[m_iIndex].nPrice.ToString());
    }

    void OnClick() {
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        // Nothing in this class deactivates the shadow again once the payment starts.
        MonoSingleton<GoldShop>.instance.m_Shadow.gameObject.SetActive(true);
        LorveRo.PayManager.instance.OnPay(m_iIndex);
    }
}
