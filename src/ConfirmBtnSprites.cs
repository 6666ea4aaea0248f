/*
 * Holds six public sprite references, editable in the Unity inspector; this component has no logic
 * of its own that reads them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmBtnSprites : MonoBehaviour
{
	public Sprite m_EnabledSprite;
	
	public Sprite m_NotEnabledSprite;
	
	public Sprite m_BuyWithMoneySprite;
	
	public Sprite m_BuyWithVirtualMoneySprite;
	
	public Sprite m_FacebookSprite;
	
	public Sprite m_TwitterSprite;
}
