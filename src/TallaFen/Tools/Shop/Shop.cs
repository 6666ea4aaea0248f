/*
 * Runs an in-game shop as one scene component: it gathers shop items, restores their unlocked
 * state from saved config, shows the purchase and lottery panels, and sends purchases, restores
 * and price queries to the IAP SDK. Init wires everything once: it adds the items, declares
 * products, loads saved status, hooks the panel events, localizes names and asks for prices. SDK
 * replies arrive as strings in the two callback methods. These reach the shop through the static
 * Inst, parse the text, update prices or activation and save config. Each item's ItemActivated
 * event flows back to restore its shaders, refresh the purchase panel and raise itemActivated. The
 * mPurchaseProcessing flag serializes purchases and restores.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

using TallaFen.Tools.Shop.View;
// Ixlator IAP API namespace
using TallaFen.Tools.IAP;

namespace TallaFen.Tools.Shop
{
	public partial class Shop : MonoBehaviour
	{
		// Constants
		private const string SHADER_UNACTIVATED = "Custom/Grey";

		/// <summary>
		/// Suffixes appended to an item's GameObject name to form its localization keys; for an
		/// object named Ship the Language setter looks up Ship_Name and Ship_Desc.
		/// </summary>
		private const string ITEM_KEY_NAME = "_Name";
		private const string ITEM_KEY_DESC = "_Desc";

		/// <summary>
		/// This is the only product ID in the array that InitSDK declares to the SDK; NoAds and
		/// both callbacks use NoAdsID instead.
		/// </summary>
		private const string NOADS_PRODUCT_ID = "YOUR_NOADS_PRODUCT_ID";

		// Member variables
		private static Shop mInstance;

		// Animation
		private const float LIKE_WAIT_TIME = 2f;

		// The current showing UI
		private ShopPanel mCurrentUI;

		#region ---------------------Register classes, delegates, events------------
		
		/// <summary>
		/// Listeners get the product ID, the success flag and then, in the order purchaseCallBack
		/// parses them, the currency code, the localized price and the fifth field.
		/// </summary>
		public delegate void PuchaseDelegate(string pItemID, bool pSucceded, string pCurrencyName, string pRecipt, string pSignature);
		public event Action<IShopItem> itemSelected;
		public event Action closed;
		public event Action<bool> noAdsReturned;
		public event PuchaseDelegate purchaseReturned;
		public event Action<Dictionary<string, object>> buttonClicked;
		public event Action<IShopItem> itemActivated;

		// parameters keys
		public const string KEY_PARAMS_BUTTON_CLICKED_BUTTON = "ButtonType";
		public const string KEY_PARAMS_BUTTON_CLICKED_ITEM = "Item";

		#endregion

		#region ---------------------Instance variables-------------------------------

		public ShopItems m_ItemModels;

		public Camera m_Camera;

		public PurchasePanel m_PurchaseUI;
		public LotteryPanel m_LotteryUI;

		public IShopItem SelectedItem { get; set; }
		/// <summary>
		/// Scans in list order and returns the first DefaultTridShopItem, or null if there is none.
		/// </summary>
		public IShopItem DefaultItem
		{
			get
			{
				foreach (IShopItem item in mItems)
				{
					if (item is DefaultTridShopItem)
						return item;
				}

				return null;
			}
		}
		/// <summary>
		/// A RandomItem-type selection is swapped for a random activated item on every read, so two
		/// reads can differ and GetRandomItem's exception can surface here.
		/// </summary>
		public IShopItem GetCurrentItem
		{
			get
			{
				IShopItem currentItem = SelectedItem;
				IShopItem targetItem = currentItem;
				if (currentItem != null && currentItem.UnlockType == ItemUnlockType.RandomItem)
				{// if is random item, do random
					targetItem = GetRandomItem();
				}

				return targetItem;
			}
		}
		public static Shop Inst
		{
			get { return mInstance; }
		}
		/// <summary>
		/// Excludes RandomTridShopItem instances by type, whereas ItemCountWithoutRandom excludes
		/// by UnlockType RandomItem whether or not the item is activated.
		/// </summary>
		public int ActivedItemCount
		{
			get
			{
				IEnumerable<IShopItem> items = from item in mItems
											   where item.IsActivated && !(item is RandomTridShopItem)
											   select item;

				return items.Count();
			}
		}
		public int ItemCount
		{
			get { return mItems.Count; }
		}
		public int ItemCountWithoutRandom
		{
			get
			{
				int count = ItemCount;
				foreach (IShopItem item in mItems)
				{
					if (item.UnlockType == ItemUnlockType.RandomItem)
						--count;
				}
				return count;

			}
		}

		// 控制部分
		public string m_NoadsID_Android;
		public string m_NoadsID_IOS;

		public string m_AppName_Android;
		public string m_AppName_IOS;

		public string m_AppID_Android;
		public string m_AppID_IOS;

		private bool mIsSDKInited = false;
		/// <summary>
		/// Set by the price callback after the first valid, enabled product; until then,
		/// ShowPurchaseUI asks for prices again each time it opens.
		/// </summary>
		private bool mItemPricesFetched = false;
		/// <summary>
		/// True from a Purchase or Restore call until purchaseCallBack runs; while it is set,
		/// Purchase returns false and Restore does nothing.
		/// </summary>
		public bool mPurchaseProcessing = false;
		private bool mIsNoAds = false;

		/// <summary>
		/// Items added through AddItem, in add order; every lookup, count and random pick reads
		/// this list.
		/// </summary>
		private List<IShopItem> mItems = new List<IShopItem>();
		/// <summary>
		/// First shader seen for each material name, filled by StoreOriginalShader and read back by
		/// ReloadShader.
		/// </summary>
		private Dictionary<string, Shader> mOriginalShaders = new Dictionary<string, Shader>();

		private SystemLanguage mLanguage = SystemLanguage.English;
		/// <summary>
		/// 得到多语言配置并同步到商店物品上
		/// </summary>
		public SystemLanguage Language
		{
			get { return mLanguage; }
			// Rebuilds DisplayName and Description only for items already in mItems, so Init sets
			// the language after adding items.
			set
			{
				mLanguage = value;
				Localization.SetLanguage(mLanguage);

				foreach (var item in mItems)
				{
					item.DisplayName = Localization.GetText(item.Trans.gameObject.name + ITEM_KEY_NAME);
					item.Description = Localization.GetText(item.Trans.gameObject.name + ITEM_KEY_DESC);
				}
			}
		}
		public bool IsNoAds { get { return mIsNoAds; } set { mIsNoAds = value; } }
		public bool IsSoundOn { get; set; }
		public string NoadsID { get { return m_NoadsID_Android; } }

		// 无广告数据
		public string Price { get; set; }
		public string NoadsPriceUnit { get; set; }
		public float NoadsPriceAmount { get; set; }

		private Camera GetCamera()
		{
			return m_Camera;
		}
		/// <summary>
		/// Returns null rather than an empty array when no item has the Lottery unlock type.
		/// </summary>
		private IShopItem[] LotteryItems
		{
			get
			{
				var items = from item in mItems
							where item.UnlockType == ItemUnlockType.Lottery
							select item;

				if (items.Count() > 0)
					return items.ToArray();
				else
					return null;
			}
		}
		private string NoAdsID
		{
			get { return m_NoadsID_Android; }
		}

		public string AppName
		{
			get { return m_AppName_Android; }
		}

		public string AppID
		{
			get { return m_AppID_Android; }
		}
		#endregion

		#region ---------------------API------------------------------

		/// <summary>
		/// AddItems must come before LoadItemStatus and the Language setter, because both iterate
		/// mItems. Each call subscribes the panel handlers again, so a second call makes every
		/// panel event run its handler twice.
		/// </summary>
		public void Init()
		{
			if (m_ItemModels != null)
				AddItems(m_ItemModels.GetItems());

			InitSDK();
			LoadItemStatus();

			m_PurchaseUI.closed += UI_Closed;
			m_PurchaseUI.cancled += UI_Closed;
			m_PurchaseUI.itemSelected += UI_ItemSelected;

			m_LotteryUI.closed += UI_Closed;
			m_LotteryUI.cancled += UI_Closed;
			m_LotteryUI.itemSelected += UI_ItemSelected;

			Language = Application.systemLanguage;
			FetchItemPrices();
		}

		/// <summary>
		/// Opens on the current selection, or on DefaultItem when nothing is selected; either can
		/// be null.
		/// </summary>
		public void ShowPurchaseUI()
		{
			// update UI
			IShopItem currentItem = SelectedItem;
			if (currentItem == null)
				currentItem = DefaultItem;
			
			ShowPurchaseUI(currentItem);
		}

		public void ShowPurchaseUI(IShopItem pCurrentItem)
		{
			// update UI
			m_PurchaseUI.SetCurrentItem(pCurrentItem);

			// record the current UI
			mCurrentUI = m_PurchaseUI;

			// show UI
			m_PurchaseUI.Show();

			if (!mItemPricesFetched)
				FetchItemPrices();
		}

		public void ShowLotteryUI()
		{
			// record the current UI
			mCurrentUI = m_LotteryUI;

			// show UI
			m_LotteryUI.Show();
		}

		/// <summary>
		/// mCurrentUI is assigned only by the Show methods, so one of them must run before this.
		/// </summary>
		public void Hide()
		{
			DisableCamera();
			mCurrentUI.Hide();
		}

		/// <summary>
		/// Returns the first item whose Name matches, or null; ShopItems rejects duplicate names,
		/// so at most one of its items can match.
		/// </summary>
		public IShopItem GetItem(string pItemName)
		{
			IShopItem ret = null;
			var query = from item in mItems
						where item.Name == pItemName
						select item;
			if (query != null && query.Count() > 0)
			{
				ret = query.First();
			}
			return ret;
		}

		/// <summary>
		/// IDs come from each item's Android product field; both callbacks use this to map a
		/// product ID back to an item.
		/// </summary>
		public IShopItem GetItemByID(string pItemID)
		{
			IShopItem ret = null;
			var query = from item in mItems
						where item.ID == pItemID
						select item;
			if (query != null && query.Count() > 0)
			{
				ret = query.First();
			}
			return ret;
		}

		/// <summary>
		/// The deferred query is re-run by Count and by ElementAt. Random.Range with int bounds
		/// excludes the upper one, so with three activated items the index is 0, 1 or 2. Throws
		/// when no non-random item is activated.
		/// </summary>
		public IShopItem GetRandomItem()
		{
			var query = from activatedItem in mItems
						where activatedItem.IsActivated
							&& !(activatedItem is RandomTridShopItem)
						select activatedItem;

			// make sure at least one item is activated
			if (query.Count() == 0)
				throw new Exception("No item is activated!");

			int index = UnityEngine.Random.Range(0, query.Count());

			return query.ElementAt(index);
		}

		/// <summary>
		/// Same pick, limited to non-activated items of exactly the given type, but returns null
		/// instead of throwing when none qualify.
		/// </summary>
		public IShopItem GetRandomInactivatedItem(ItemUnlockType pUnlockType)
		{
			var query = from inactivatedItem in mItems
						where !inactivatedItem.IsActivated
							&& !(inactivatedItem is RandomTridShopItem)
							&& inactivatedItem.UnlockType == pUnlockType
						select inactivatedItem;

			if (query.Count() == 0)
				return null;

			int index = UnityEngine.Random.Range(0, query.Count());

			return query.ElementAt(index);
		}

		/// <summary>
		/// Keeps an item when all of its unlock-type bits are contained in pType, so an item whose
		/// type equals pType always matches and a combined value gathers several types. Returns
		/// null, not an empty array, when nothing matches.
		/// </summary>
		public IShopItem[] GetItem(ItemUnlockType pType)
		{
			if (mItems.Count == 0)
				return null;

			List<IShopItem> ret = new List<IShopItem>();

			foreach (var item in mItems)
			{
				var itemUnlockType = item.UnlockType;
				if ((itemUnlockType & pType) == itemUnlockType)
					ret.Add(item);
			}

			return ret.Count > 0 ? ret.ToArray() : null;
		}

		/// <summary>
		/// get item by unlock type and unlock status
		/// </summary>
		/// <param name="pType"></param>
		/// <param name="pIsActivated"></param>
		/// <returns></returns>
		public IShopItem[] GetItem(ItemUnlockType pType, bool pIsActivated)
		{
			if (mItems.Count == 0)
				return null;

			List<IShopItem> ret = new List<IShopItem>();

			foreach (var item in mItems)
			{
				if (item.IsActivated != pIsActivated)
					continue;
				
				var itemUnlockType = item.UnlockType;
				if ((itemUnlockType & pType) == itemUnlockType)
					ret.Add(item);
			}

			return ret.Count > 0 ? ret.ToArray() : null;
		}

		/// <summary>
		/// 移除广告
		/// </summary>
		public void NoAds()
		{
			// Skipped once IsNoAds is set; the no-ads purchase passes type 0, while BuyItem passes
			// 1.
			if (!mIsNoAds)
			{
				Purchase(NoAdsID, 0);
			}
		}

		/// <summary>
		/// 恢复购买过的 item
		/// </summary>
		public void Restore()
		{
			// Shares the in-progress flag with Purchase, so a restore and a purchase cannot start
			// while the other is pending.
			if (!mPurchaseProcessing)
			{
				mPurchaseProcessing = true;
				IxlatorIAPSDK.restorePurchase();
			}
		}
		#endregion

		#region ---------------------Internal methods-----------------------

		/// <summary>
		/// Attention: since Lottery is a special unlock type
		/// need to test if the item is failed to unlock and is
		/// not activated in the process of purchase successfully callback.
		/// </summary>
		/// <param name="pIsNewUnlocked"></param>
		/// <returns></returns>
		internal IShopItem Lottery(out bool pIsNewUnlocked)
		{
			// Expects at least one Lottery-type item, since LotteryItems returns null otherwise
			// and its Length is read directly.
			IShopItem[] lotteryItems = LotteryItems;

			int lotteryCount = lotteryItems.Length;

			// 获得随机数值
			int index = UnityEngine.Random.Range(0, lotteryCount);

			// 得到 item
			IShopItem lotteryItem = lotteryItems[index];

			pIsNewUnlocked = false;
			if (lotteryItem != null)
			{
				// The item counts as newly unlocked only if it was not already activated; setting
				// IsActivated raises ItemActivated only when the value changes.
				pIsNewUnlocked = !lotteryItem.IsActivated;

				lotteryItem.IsActivated = true;
			}

			// 保存设置
			SaveConfig();

			return lotteryItem;
		}

		internal void BuyItem(IShopItem pItem)
		{
			// Price is filled only by the price callback, so an item whose price has not arrived
			// is never sent to the SDK.
			if (string.IsNullOrEmpty(pItem.Price))
				return;

			Purchase(pItem.ID, 1);
		}

		internal void UnlockItem(IShopItem pItem, ItemUnlockType pUnlockType)
		{
			// Stores the item as pending and starts the SDK social action; OnApplicationFocus
			// activates it when the app regains focus. Only one item can be pending, so a second
			// call replaces the first, and other unlock types are ignored.
			if (pUnlockType == ItemUnlockType.Facebook)
			{
				// 解锁道具
				mItemToUnlock = pItem;

				// Like us on facebook
				IxlatorIAPSDK.dianZan();
			}
			else if (pUnlockType == ItemUnlockType.Twitter)
			{
				// 解锁道具
				mItemToUnlock = pItem;

				// Follow us on twitter
				IxlatorIAPSDK.twitterFollow();
			}

		}

		#region Save&Load config

		internal void SaveConfig()
		{
			ShopConfigHelper.SaveConfig(mItems);
		}

		#endregion

		internal void EnableCamera()
		{
			Camera cam = GetCamera();
			if (cam != null)
			{
				cam.gameObject.SetActive(false);
				cam.gameObject.SetActive(true);// Change the mode of camera renderring, so that the ui will  be rendered after the scene
			}
		}

		internal void DisableCamera()
		{
			Camera cam = GetCamera();
			if (cam != null)
			{
				cam.gameObject.SetActive(false);
			}
		}

		internal void PlayAudio(AudioClip pAudio)
		{
			// Stops the current clip first, so only one clip plays at a time; Awake fetches
			// mAudioSource and turns sound on.
			if (IsSoundOn && pAudio != null)
			{
				mAudioSource.Stop();
				mAudioSource.clip = pAudio;
				mAudioSource.Play();
			}
		}

		internal void PlayButtonSound()
		{
			PlayAudio(m_ButtonAudioClip);
		}

		internal void StopAudio()
		{
			mAudioSource.Stop();
		}

		internal void RaiseButtonEvent(ShopButtonType pButton, IShopItem pItem)
		{
			Dictionary<string, object> paramsInfo = new Dictionary<string, object>();
			paramsInfo.Add(KEY_PARAMS_BUTTON_CLICKED_BUTTON, pButton);
			paramsInfo.Add(KEY_PARAMS_BUTTON_CLICKED_ITEM, pItem);

			OnButtonClicked(paramsInfo);
		}
		#endregion

		#region -----------------Unity Event Handling------------------

		void Awake()
		{
			// Inst returns this; the callbacks reach the shop through it, so they need Awake to
			// have run, and a Shop that wakes later replaces it.
			mInstance = this;
			IsSoundOn = true;
			NoadsPriceAmount = 0f;
			NoadsPriceUnit = string.Empty;

			mAudioSource = this.GetComponent<AudioSource>();
		}

		void OnApplicationFocus(bool pFocused)
		{
			// 解锁道具
			if (pFocused)
			{
				// unlock item
				if (mItemToUnlock != null)
				{
					// Social unlocks complete on any focus regain after UnlockItem, not on an SDK
					// reply; clearing the field stops a second activation.
					mItemToUnlock.IsActivated = true;

					SaveConfig();

					mItemToUnlock = null;
				}
			}
		}

		#endregion

		#region ---------------------Event Handling-----------------------
		protected virtual void OnItemSelected(IShopItem pItem)
		{
			// report item status
			SelectedItem = pItem;

			// save config
			ShopConfigHelper.SaveConfig(mItems);

			// fire events
			if (itemSelected != null)
				itemSelected(pItem);
		}

		protected virtual void OnClosed()
		{
			if (closed != null)
				closed();
		}

		protected virtual void OnNoAdsFinished(bool pSucceced)
		{
			if (noAdsReturned != null)
				noAdsReturned(pSucceced);
		}

		protected virtual void OnPurchaseReturned(string pItemID, bool pResult, string pCurrencyName,
			string pRecipt, string pSignature)
		{
			if (purchaseReturned != null)
				purchaseReturned(pItemID, pResult, pCurrencyName, pRecipt, pSignature);
		}

		protected virtual void OnButtonClicked(Dictionary<string, object> pParams)
		{
			if (buttonClicked != null)
				buttonClicked(pParams);
		}

		protected virtual void OnItemActivated(IShopItem pItem)
		{
			if (itemActivated != null)
				itemActivated(pItem);
		}
		#endregion

		#region ---------------------Private members-------------------------
		private AudioSource mAudioSource;

		#region -----Item management-------
		/// <summary>
		/// Each added item is watched through ItemActivated, and its materials' shaders are
		/// recorded at add time so that ReloadShader can restore them.
		/// </summary>
		private void AddItem(IShopItem pItem)
		{
			if (pItem == null)
				return;

			mItems.Add(pItem);

			pItem.ItemActivated += Item_ItemActivated;

			StoreOriginalShader(pItem);
		}

		private void AddItems(IEnumerable<IShopItem> pItems)
		{
			foreach (IShopItem item in pItems)
			{
				AddItem(item);
			}
		}

		/// <summary>
		/// Unsubscribes even when the item was not in the list; its recorded shaders stay in
		/// mOriginalShaders.
		/// </summary>
		private void RemoveItem(IShopItem pItem)
		{
			if (pItem == null)
				return;

			if (mItems.Contains(pItem))
				mItems.Remove(pItem);

			pItem.ItemActivated -= Item_ItemActivated;
		}

		private void RemoveItems(IEnumerable<IShopItem> pItems)
		{
			foreach (IShopItem item in pItems)
			{
				RemoveItem(item);
			}
		}

		private void ClearItems()
		{
			// Check if items count is 0
			if (mItems.Count == 0)
				return;

			// Copies to an array first, because RemoveItem removes from mItems and changing a List
			// during a foreach over it throws.
			IShopItem[] allItems = mItems.ToArray();

			// remove all
			RemoveItems(allItems);
		}

		/// <summary>
		/// Items missing from the saved config become not activated; each state change raises that
		/// item's ItemActivated.
		/// </summary>
		private void LoadItemStatus()
		{
			Dictionary<string, bool> configs = ShopConfigHelper.LoadConfig();

			bool activated = false;
			foreach (IShopItem item in mItems)
			{
				activated = false;
				if (configs.ContainsKey(item.Name))
				{
					configs.TryGetValue(item.Name, out activated);
				}
				item.IsActivated = activated;
			}
		}

		private void InitSDK()
		{
			if (!mIsSDKInited)
			{
				int moneyItemCount = 1;

				// 获得需要解锁的内购道具
				IShopItem[] items = GetItem(ItemUnlockType.Money);
				if (items != null)
				{
					moneyItemCount += items.Length;
				}

                string[] products = new string[1];

                products[0] = NOADS_PRODUCT_ID;

                IxlatorIAPSDK.ScreamGoHero_Declare(products);

				mIsSDKInited = true;
			}
		}

		/// <summary>
		/// Returns the SDK's answer, or false without calling the SDK while a purchase or restore
		/// is pending; only purchaseCallBack clears the flag.
		/// </summary>
		public bool Purchase(string pItemID, int pItemType)
		{
			if (!mPurchaseProcessing)
			{
                mPurchaseProcessing = true;

                return IxlatorIAPSDK.purchase(pItemID, pItemType);
			}

			return false;
		}
		#endregion

		#region ------------Event Listeners----------

		internal void UI_Closed()
		{
			OnClosed();
		}

		internal void UI_Canceled()
		{
			OnClosed();
		}

		internal void UI_ItemSelected(IShopItem pItem)
		{
			OnItemSelected(pItem);
		}

		/// <summary>
		/// Runs on any change of IsActivated, to true or to false, and in both cases restores the
		/// original shaders.
		/// </summary>
		internal void Item_ItemActivated(IShopItem pItem)
		{
			// step1: reload item shader
			ReloadShader(pItem);

			// step2: update ui
			if (m_PurchaseUI.Visible)
			{
				m_PurchaseUI.ReloadItems();
			}

			// step3: fire event
			OnItemActivated(pItem);
		}

		// ------ 内购相关 --------
		// IAP SDK return method, and pay
		private void getProductPriceCallBack(string retstr)
		{
			// Expects productId:currencyCode:localPrice:enabled, for example p1:USD:$0.99:1; input
			// that does not split into exactly four parts, or whose last part is not an integer,
			// is dropped.
			if (string.IsNullOrEmpty(retstr))
			{
				Debug.LogError("Invalid parameters on [getProductPriceCallBack]");
				return;
			}

			// Callback string format:
			// PRODUCT_INFO = _productId + ":" + _currencyCode + ":" + _localPrice + ":" + _hasEnabled;
			string[] strs = retstr.Split(':');
			if (strs == null)
				return;

			if (strs.Length != 4)
				return;

			int i = 0;
			string productid = strs[i++];
			string currencyCode = strs[i++];
			string localPrice = strs[i++];
			string strHasEnabled = strs[i++];

			// 解析参数
			int hasEnabled = -1;
			try
			{
				hasEnabled = Convert.ToInt32(strHasEnabled);
			}
			catch
			{
				Debug.LogError("Invalid parameters on [getProductPriceCallBack]");
				return;
			}

			if (string.IsNullOrEmpty(productid) || currencyCode == null || string.IsNullOrEmpty(localPrice))
			{
				Debug.LogError("Invalid parameters on [getProductPriceCallBack]");
				return;
			}

			if (hasEnabled != 1)
			{// not 1...do nothing
				return;
			}

			// For the no-ads product, NoadsPriceUnit ends as the prefix parsed from the price
			// rather than the currency code, so $0.99 gives unit $ and amount 0.99.
			if (productid == Shop.Inst.NoAdsID)
			{
				Shop.Inst.Price = localPrice;
				Shop.Inst.NoadsPriceUnit = currencyCode;
				Shop.Inst.NoadsPriceUnit = GetCurrencyNameFromString(localPrice);
				Shop.Inst.NoadsPriceAmount = GetSingleFromString(localPrice);
			}
			else
			{
				// 获取道具
				IShopItem item = Shop.Inst.GetItemByID(productid);
				if (item == null)
				{
					Debug.LogError("Invalid item id on [getProductPriceCallBack]:" + productid);
					return;
				}

				// Price and PriceUnit end as the formatted price and its prefix; with a
				// dot-decimal culture, US$1.99 gives Price US $1.99, PriceUnit US$ and PriceAmount
				// 1.99.
				item.Price = localPrice;
				item.PriceUnit = currencyCode;

				// 更新 UI
				item.Price = FormatePriceString(localPrice);
				item.PriceUnit = GetCurrencyNameFromString(localPrice);
				item.PriceAmount = GetSingleFromString(localPrice);
			}

			// Prices count as fetched after any single valid, enabled product, even if other
			// products never report.
			Shop.Inst.mItemPricesFetched = true;
		}

		/// <summary>
		/// The flag is cleared before parsing, so even a malformed reply lets the next Purchase or
		/// Restore start.
		/// </summary>
		public void purchaseCallBack(string retstr)
		{
			Debug.Log("------------" + retstr);

			// 已经处理完成
			Shop.Inst.mPurchaseProcessing = false;

			// 数据格式：产品ID，是否成功(1/0/-1)，货币代码，本地化价格
			string[] strs = retstr.Split(new string[] { ":::::" }, StringSplitOptions.RemoveEmptyEntries);
			if (strs == null)
				return;

			if (strs.Length != 6)
				return;

			int i = 0;
			string productid = strs[i++];
			string strState = strs[i++];
			string currencyCode = strs[i++];
			string localPrice = strs[i++];
			string currencyId = strs[i++];

			// parse parameters
			int state = -1;
			try
			{
				state = int.Parse(strState);
			}
			catch
			{
				Debug.LogError("Invalid params on [purchaseCallBack]:"+retstr);
				return;
			}

			if (string.IsNullOrEmpty(productid))
				return;

			bool successed = (state == 1);

			// fire event
			Inst.OnPurchaseReturned(productid, successed, currencyCode, localPrice, currencyId);

			// 特殊处理
			if (productid == Shop.Inst.NoAdsID)
			{// 如果是无广告道具，则特殊处理
				// IsNoAds follows the result, so a failed reply sets it false; noAdsReturned fires
				// after saving.
				Shop.Inst.IsNoAds = successed;

				Shop.Inst.SaveConfig();

				Shop.Inst.OnNoAdsFinished(successed);
			}
			else if (successed)
			{// 如果是用户解锁道具
				IShopItem item = Shop.Inst.GetItemByID(productid);
				if (item != null)
				{
					item.IsActivated = true;
				}

				Shop.Inst.SaveConfig();
			}
		}
		#endregion

		#region -----Shader management-------
		/// <summary>
		/// 设置道具外观
		/// </summary>
		private void SetItemShader(IShopItem pItem, Shader pShader)
		{
			Shader targetShader = pShader;

			// itself
			Renderer renderer = pItem.Trans.GetComponent<Renderer>();
			if (renderer != null)
			{
				Material[] materials = renderer.materials;
				foreach (var material in materials)
				{
					material.shader = targetShader;
				}
			}

			// child
			// if item itself has no meshrenderer, it searches in his children
			Renderer[] childRenderers = pItem.Trans.GetComponentsInChildren<Renderer>(true);
			if (childRenderers != null && childRenderers.Length > 0)
			{
				foreach (var item in childRenderers)
				{
					foreach (var material in item.materials)
					{
						material.shader = targetShader;
					}
				}
			}
		}

		/// <summary>
		/// 回复道具外观
		/// </summary>
		private void ReloadShader(IShopItem pItem)
		{
			Shader targetShader;

			// itself
			Renderer renderer = pItem.Trans.GetComponent<Renderer>();
			if (renderer != null)
			{
				Material[] materials = renderer.materials;
				foreach (var material in materials)
				{
					mOriginalShaders.TryGetValue(material.name, out targetShader);
					if (targetShader != null)
					{
						material.shader = targetShader;
					}
				}
			}

			// child
			// if item itself has no meshrenderer, it searches in his children
			Renderer[] childRenderers = pItem.Trans.GetComponentsInChildren<Renderer>(true);
			if (childRenderers != null && childRenderers.Length > 0)
			{
				foreach (var item in childRenderers)
				{
					foreach (var material in item.materials)
					{
						mOriginalShaders.TryGetValue(material.name, out targetShader);
						if (targetShader != null)
						{
							material.shader = targetShader;
						}
					}
				}
			}

		}

		/// <summary>
		/// Only the first shader per material name is kept, so items whose materials share a name
		/// share one restore target.
		/// </summary>
		private void StoreOriginalShader(IShopItem pItem)
		{
			// itself
			Renderer renderer = pItem.Trans.GetComponent<Renderer>();
			if (renderer != null)
			{
				Material[] materials = renderer.materials;
				foreach (var material in materials)
				{
					if (!mOriginalShaders.ContainsKey(material.name))
					{
						mOriginalShaders.Add(material.name, material.shader);
					}
				}
			}

			// child
			// if item itself has no meshrenderer, it searches in his children
			Renderer[] childRenderers = pItem.Trans.GetComponentsInChildren<Renderer>(true);
			if (childRenderers != null && childRenderers.Length > 0)
			{
				foreach (var item in childRenderers)
				{
					foreach (var material in item.materials)
					{
						if (!mOriginalShaders.ContainsKey(material.name))
						{
							mOriginalShaders.Add(material.name, material.shader);
						}
					}
				}
			}
		}

		internal void ResetItemShaders()
		{
			foreach (var item in mItems)
			{
				ReloadShader(item);
			}
		}

		internal void SetItemShaders()
		{
			// Greys out only items that are not yet activated; ResetItemShaders undoes this from
			// the recorded originals.
			Shader shader = Shader.Find(SHADER_UNACTIVATED);

			foreach (var item in mItems)
			{
				if (!item.IsActivated)
					SetItemShader(item, shader);
			}
		}
		#endregion

		/// <summary>
		/// Takes the span from the first digit to the last and parses it with Convert.ToSingle
		/// under the current culture; $0.99 gives 0.99, while no digits or a span that fails to
		/// parse returns errorValue.
		/// </summary>
		private static float GetSingleFromString(string pContent, float errorValue = 0f)
		{
			if (string.IsNullOrEmpty(pContent))
				return errorValue;

			int start = -1;
			int end = -1;

			char c;
			for (int i = 0; i < pContent.Length; i++)
			{
				c = pContent[i];
				if (char.IsNumber(c))
				{
					if (start == -1)
						start = i;

					end = i;
				}
			}

			if (start != -1 && end != -1)
			{
				string strNumber = pContent.Substring(start, end - start + 1);

				try
				{
					return Convert.ToSingle(strNumber);
				}
				catch
				{
					return errorValue;
				}
			}

			return errorValue;
		}

		/// <summary>
		/// Returns everything before the first digit, so US$1.99 gives US$; a string that starts
		/// with a digit or has no digits returns errorValue.
		/// </summary>
		private static string GetCurrencyNameFromString(string pContent, string errorValue = "$")
		{
			if (string.IsNullOrEmpty(pContent))
				return errorValue;
			int start = 0;
			int end = -1;

			char c;
			for (int i = 0; i < pContent.Length; i++)
			{
				c = pContent[i];
				if (char.IsNumber(c))
				{
					end = i - 1;
					break;
				}
			}

			if (end != -1)
			{
				string strNumber = pContent.Substring(start, end + 1);
				return strNumber;
			}

			return errorValue;
		}

		/// <summary>
		/// Inserts a space one character before the first digit, so US$1.99 becomes US $1.99; $0.99
		/// has its first digit at index 1, giving index 0, so it comes back unchanged.
		/// </summary>
		private static string FormatePriceString(string pContent, string errorValue = "")
		{
			if (string.IsNullOrEmpty(pContent))
				return errorValue;
			int index = -1;

			char c;
			for (int i = 0; i < pContent.Length; i++)
			{
				c = pContent[i];
				if (char.IsNumber(c))
				{
					index = i - 1;
					break;
				}
			}
			if (index <= 0)
				return pContent;

			return pContent.Insert(index, " ");
		}

		#endregion


		#region ---------------------old iap code---------------------

		/// <summary>
		/// Item waiting for the app to regain focus after UnlockItem started a social unlock; null
		/// when nothing is pending.
		/// </summary>
		private IShopItem mItemToUnlock;
		
		#endregion


		#region Inpector values

		#region Display values
		public AudioClip m_ButtonAudioClip;
		#endregion

		#endregion
	}
}
