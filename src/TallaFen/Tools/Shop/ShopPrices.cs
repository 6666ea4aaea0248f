using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using UnityEngine;

// Ixlator IAP API namespace
using TallaFen.Tools.IAP;

namespace TallaFen.Tools.Shop
{
	public partial class Shop
	{
		/// <summary>
		/// Asks the store for the prices of the no-ads product and of the items bought with
		/// money; each answer comes back to this object's getProductPriceCallBack.
		/// </summary>
		public void FetchItemPrices()
		{
			List<string> productIDs = new List<string>();
			productIDs.Add(NoAdsID);

			IShopItem[] items = GetItem(ItemUnlockType.Money);
			if (items != null)
			{
				foreach (IShopItem item in items)
				{
					productIDs.Add(item.ID);
				}
			}

			IxlatorIAPSDK.subscribeUnityCallBackFunctions(IxlatorIAPSDK.CALLBACK_TYPE_FETCH_PRICE, gameObject.name, "getProductPriceCallBack");

			// the bridge takes the ids as native strings
			IntPtr[] names = new IntPtr[productIDs.Count];
			for (int i = 0; i < names.Length; i++)
			{
				names[i] = Marshal.StringToHGlobalAuto(productIDs[i]);
			}

			IxlatorIAPSDK.getAllProductsInfo(names, names.Length);

			for (int i = 0; i < names.Length; i++)
			{
				Marshal.FreeHGlobal(names[i]);
			}
		}
	}
}
