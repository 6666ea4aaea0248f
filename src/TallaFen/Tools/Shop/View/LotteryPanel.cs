/*
 * Runs the lottery screen: BeginLottery asks the shop for a prize and whether it is a new unlock,
 * then after m_AnimationDuration seconds ShowItem puts the prize alone into the item list, centres
 * it and spins it. A subclass may play a draw animation in the meantime through ShowAnimation.
 * Closing or cancelling restores the prize's rotation, empties the list and brings back the banner
 * ad that OnShow hid for players without no-ads.
 */
namespace TallaFen.Tools.Shop.View
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using TallaFen.Tools.IAP;

	public class LotteryPanel : ShopPanel
	{
		private const string CaptureFile = "lottery.png";
		private const string LOCALIZATION_KEY_SHARE = "ShopShareContent";
		/// <summary>
		/// Spin speed in degrees per second, starting at MAX_SPEED and dropping by ACCLERATION each
		/// frame down to MIN_SPEED.
		/// </summary>
		private const float MAX_SPEED = 1000;
		private const float MIN_SPEED = 40;
		private const float ACCLERATION = 5;

		protected IShopItem mNewItem;
		protected bool mIsNewUnlocked;

		public Transform m_ItemPanel;
		public ListControl m_ItemContainer;
		public Text m_ItemName;
		public Text m_NewItemLabel;
		public float m_AnimationDuration = 2;
		private Vector3 mAngles;

		protected override void OnShow()
		{
			base.OnShow();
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

		protected virtual void BeginLottery()
		{
			// Draws the prize now; ShowItem is invoked by name after the delay, so renaming it
			// breaks the reveal.
			this.mNewItem = Shop.Inst.Lottery(out mIsNewUnlocked);

			//播放抽取动画
			//动画播放完成显示结果
			//播放动画的时间目前使用预设的参数
			base.Invoke("ShowItem", this.m_AnimationDuration);
			this.ShowAnimation();
		}

		/// <summary>
		/// Empty here; subclasses can play the draw animation.
		/// </summary>
		protected virtual void ShowAnimation()
		{
		}

		protected virtual void ShowItem()
		{
			// Clearing first returns any earlier prize to the model holder so only the new one is
			// listed.
			this.m_ItemContainer.ClearItems();
			this.m_ItemContainer.AddItem(this.mNewItem);
			this.m_ItemContainer.Init();
			this.m_ItemContainer.Show();
			//显示滚动到当前Item
			this.m_ItemContainer.ScrollToItem(this.mNewItem);
			this.m_ItemPanel.gameObject.SetActive(true);
			this.m_ItemName.gameObject.SetActive(true);

			this.StartCoroutine(this.RotateItem());
			m_ItemName.text = this.mNewItem.DisplayName;
			// The label shows only when Lottery reported a new unlock.
			this.m_NewItemLabel.gameObject.SetActive(this.mIsNewUnlocked);
		}

		protected virtual void ClearUI()
		{
			// Must run before ClearItems because it reads CurrentItem, which is null once the list
			// is empty.
			this.ResetRotation();
			this.m_ItemContainer.ClearItems();
			this.m_ItemPanel.gameObject.SetActive(false);
			m_ItemName.text = string.Empty;
			this.m_NewItemLabel.gameObject.SetActive(false);
			if (!Shop.Inst.IsNoAds)
			{
				IxlatorIAPSDK.showBanner();
			}
		}

		private void ResetRotation()
		{
			//还原
			StopCoroutine("RotateItem");
			this.m_ItemContainer.CurrentItem.Trans.rotation = Quaternion.Euler(mAngles);
		}

		private IEnumerator RotateItem()
		{
			// Saves the starting angles for ResetRotation; from 1000 the speed reaches 40 after
			// 192 frames and stays there, and the loop has no end of its own.
			mAngles = this.m_ItemContainer.CurrentItem.Trans.rotation.eulerAngles;
			float speed = MAX_SPEED;
			while (true)
			{
				var itemTrans = this.m_ItemContainer.CurrentItem.Trans;
				var euler = itemTrans.rotation.eulerAngles;
				euler.y += Time.deltaTime * speed;
				itemTrans.rotation = Quaternion.Euler(euler);
				speed -= ACCLERATION;
				speed = speed < MIN_SPEED ? MIN_SPEED : speed;

				yield return new WaitForEndOfFrame();
			}
		}

		public void ConfirmBtn_OnClick()
		{
			Shop.Inst.RaiseButtonEvent(ShopButtonType.Lottery_Confirm, m_ItemContainer.CurrentItem);
			Shop.Inst.PlayButtonSound();
			// Confirming hands the drawn item to itemSelected listeners, then closes.
			this.OnItemSelected(this.mNewItem);
			this.Hide();
		}

		public void CancelBtn_OnClick()
		{
			Shop.Inst.RaiseButtonEvent(ShopButtonType.Lottery_Cancel, m_ItemContainer.CurrentItem);
			Shop.Inst.PlayButtonSound();
			this.Cancel();
		}

		public void ShareBtn_OnClick()
		{
			var item = this.m_ItemContainer.CurrentItem;
			Shop.Inst.RaiseButtonEvent(ShopButtonType.Lottery_Share, item);
			Shop.Inst.PlayButtonSound();

			// Takes the screenshot first; its saved path is then shared with the localized text
			// followed by the item name.
			ShopScreenShotUtil.Shot();
			var content = Localization.GetText(LOCALIZATION_KEY_SHARE) + item.DisplayName;

			var picturePath = ShopScreenShotUtil.GetPicturePath();
			IxlatorIAPSDK.shareApp(content, picturePath, Shop.Inst.AppName, Shop.Inst.AppID);
		}
	}
}
