/*
 * Drives the shop's browse-and-buy screen, gathering every shop item once on Awake. Each show
 * loads them all into the item list and centres the item given to SetCurrentItem, or the first.
 * The list's CurrentItemChanged event then refreshes the title, description and confirm button.
 * Confirm either selects an owned item and closes, or starts unlocking it by its unlock type.
 * While visible every item spins about its y axis; closing or cancelling empties the list,
 * restores shaders and shows the banner again for players without no-ads.
 */
namespace TallaFen.Tools.Shop.View
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using TallaFen.Tools.IAP;

	public class PurchasePanel : ShopPanel
	{
		/// <summary>
		/// Degrees per second.
		/// </summary>
		private const float SPEED_ROTATION = 30;

		private IShopItem mCurrentItem;

		public ListControl m_ItemContainer;
		public Text m_TitileUI, m_DescriptionUI, m_ItemCountUI, m_ConfirmBtnText;
		public Button m_BackBtn, m_ConfirmBtn;
		/// <summary>
		/// All shop items, gathered once in Awake; mItemTrans holds their transforms for
		/// RotateItems.
		/// </summary>
		private List<IShopItem> mItems = new List<IShopItem>();
		private List<Transform> mItemTrans = new List<Transform>();

		/// <summary>
		/// Refreshes text, count and button for the current item without rebuilding the list.
		/// </summary>
		public void ReloadItems()
		{
			this.SetItemText();
			this.SetItemCountText();
			this.SetConfirmBtn();
		}

		/// <summary>
		/// Takes effect on the next show, when SetItemContainer scrolls to it; null scrolls to the
		/// first item.
		/// </summary>
		public void SetCurrentItem(IShopItem pItem)
		{
			this.mCurrentItem = pItem;
		}

		private void Awake()
		{
			this.mItems.AddRange(Shop.Inst.m_ItemModels.GetItems());
			foreach (var item in this.mItems)
			{
				this.mItemTrans.Add(item.Trans);
			}
		}

		private void Update()
		{
			if (this.Visible)
			{
				this.RotateItems();
			}
		}

		protected override void OnShow()
		{
			base.OnShow();
			this.InitUI();
			Shop.Inst.SetItemShaders();
			if (!Shop.Inst.IsNoAds)
			{
				IxlatorIAPSDK.hideBanner();
			}
		}

		protected override void OnClosed()
		{
			this.ClearUI();
			base.OnClosed();
		}

		protected override void OnCancled()
		{
			this.ClearUI();
			base.OnCancled();
		}

		private void ClearUI()
		{
			this.m_ItemContainer.Hide();
			m_TitileUI.text = string.Empty;
			m_DescriptionUI.text = string.Empty;
			m_ItemCountUI.text = string.Empty;
			Shop.Inst.ResetItemShaders();
			if (!Shop.Inst.IsNoAds)
			{
				IxlatorIAPSDK.showBanner();
			}
		}

		private void InitUI()
		{
			this.SetItemCountText();
			// Listeners are removed before being added so repeated shows do not stack click
			// handlers.
			this.ClearBtnCallbacks();
			this.SetBtnCallbacks();
			this.SetItemContainer();
		}

		private void SetItemContainer()
		{
			var itemContainer = this.m_ItemContainer;
			itemContainer.ClearItems();
			itemContainer.AddItems(this.mItems);
			// Unsubscribing first keeps a single handler across shows; subscribing must precede
			// ScrollToItem, whose event fills in the text and button.
			itemContainer.CurrentItemChanged -= this.Container_CurrentItemChanged;
			itemContainer.CurrentItemChanged += this.Container_CurrentItemChanged;
			itemContainer.Show();
			itemContainer.ScrollToItem(this.mCurrentItem);
		}

		private void SetItemCountText()
		{
			int allCount = Shop.Inst.ItemCountWithoutRandom;
			int activeCount = Shop.Inst.ActivedItemCount;
			// e.g. 3 / 10.
			this.m_ItemCountUI.text = activeCount + " / " + allCount;
		}

		private void SetBtnCallbacks()
		{
			this.m_BackBtn.onClick.AddListener(this.CancelBtn_Clicked);
			this.m_ConfirmBtn.onClick.AddListener(this.ConfirmBtn_Clicked);
		}

		private void ClearBtnCallbacks()
		{
			this.m_BackBtn.onClick.RemoveAllListeners();
			this.m_ConfirmBtn.onClick.RemoveAllListeners();
		}

		private void SetConfirmBtn()
		{
			var item = this.m_ItemContainer.CurrentItem;

			if (item == null)
			{
				return;
			}

			// Needs a ConfirmBtnSprites component on the button; owned items get the enabled
			// sprite, others a sprite by unlock type, only Money items show a price, and an
			// unknown type keeps the current sprite.
			var btnSprites = this.m_ConfirmBtn.GetComponent<ConfirmBtnSprites>();
			var spriteOnConfirmBtn = this.m_ConfirmBtn.image.sprite;
			this.m_ConfirmBtnText.text = string.Empty;

			if (item.IsActivated)
			{
				spriteOnConfirmBtn = btnSprites.m_EnabledSprite;
			}
			else
			{
				switch (item.UnlockType)
				{
					case ItemUnlockType.Money:
						spriteOnConfirmBtn = btnSprites.m_BuyWithMoneySprite;
						this.m_ConfirmBtnText.text = item.Price;
						break;
					case ItemUnlockType.VirtualMoney:
						spriteOnConfirmBtn = btnSprites.m_BuyWithVirtualMoneySprite;
						break;
					case ItemUnlockType.Lottery:
					case ItemUnlockType.Other:
						spriteOnConfirmBtn = btnSprites.m_NotEnabledSprite;
						break;
					case ItemUnlockType.Facebook:
						spriteOnConfirmBtn = btnSprites.m_FacebookSprite;
						break;
					case ItemUnlockType.Twitter:
						spriteOnConfirmBtn = btnSprites.m_TwitterSprite;
						break;
					default:
						break;
				}
			}

			this.m_ConfirmBtn.image.sprite = spriteOnConfirmBtn;
		}

		private void RotateItems()
		{
			foreach (var trans in this.mItemTrans)
			{
				var euler = trans.rotation.eulerAngles;
				euler.y += Time.deltaTime * SPEED_ROTATION;
				trans.rotation = Quaternion.Euler(euler);
			}
		}

		private void SetItemText()
		{
			var item = this.m_ItemContainer.CurrentItem;
			if (item == null)
			{
				return;
			}

			string defaultDesc = string.Empty;
			string name = item == null ? defaultDesc : item.DisplayName;
			// Owned items show no description.
			string desc = item == null ? defaultDesc : item.IsActivated ? defaultDesc : item.Description;

			m_TitileUI.text = name;
			m_DescriptionUI.text = desc;
		}

		internal void Container_CurrentItemChanged(IShopItem pItem)
		{
			this.SetItemText();
			this.SetConfirmBtn();
		}

		internal void CancelBtn_Clicked()
		{
			Shop.Inst.PlayButtonSound();
			Shop.Inst.RaiseButtonEvent(ShopButtonType.Purchase_Cancel, this.m_ItemContainer.CurrentItem);
			this.Cancel();
		}

		internal void ConfirmBtn_Clicked()
		{
			var item = this.m_ItemContainer.CurrentItem;
			if (item == null)
			{
				return;
			}
			Shop.Inst.PlayButtonSound();
			Shop.Inst.RaiseButtonEvent(ShopButtonType.Purchase_Confirm, item);

			if (item.IsActivated)
			{
				//确保每次关闭界面前重置缩放比例
				this.m_ItemContainer.ResetItemScale(item);
				this.OnItemSelected(item);
				this.Hide();
			}
			else
			{
				// Unowned items are handled by unlock type; Lottery and Other items cannot be
				// unlocked here.
				switch (item.UnlockType)
				{
					case ItemUnlockType.Money:
						// The purchase is handed to the shop; nothing here changes the item's
						// state.
						Shop.Inst.BuyItem(item);
						break;
					case ItemUnlockType.VirtualMoney:
						// The price is truncated to an int, so 9.9 costs 9; the item is marked
						// owned and saved only if CostCherry returns true.
						if (Single<Global>.m_Instance.mPlayerData.CostCherry((int)item.PriceAmount))
						{
							item.IsActivated = true;
							Shop.Inst.SaveConfig();
						}
						break;
					case ItemUnlockType.Lottery:
					case ItemUnlockType.Other:
						break;
					case ItemUnlockType.Facebook:
					case ItemUnlockType.Twitter:
						Shop.Inst.UnlockItem(item, item.UnlockType);
						break;
					default:
						break;
				}
			}
		}
	}
}
