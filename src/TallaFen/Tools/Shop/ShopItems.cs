/*
 * Builds the shop's item list once from the direct children carrying an IShopItem component, in
 * child order, and caches it for later calls.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace TallaFen.Tools.Shop
{
	public class ShopItems : MonoBehaviour
	{
		private List<IShopItem> items;
		public IEnumerable<IShopItem> GetItems()
		{
			if (items != null)
				return items;

			items = new List<IShopItem>();
			int childCount = this.transform.childCount;
			List<string> configNames = new List<string>(childCount);

			for (int i = 0; i < childCount; i++)
			{
				IShopItem item = transform.GetChild(i).GetComponent<IShopItem>();
				if (item == null)
					continue;

				// Names key the saved config and name lookups, so a duplicate name throws.
				if(configNames.Contains(item.Name))
					throw new Exception("duplicate item name:" + item.Name);

				items.Add(item);
				configNames.Add(item.Name);
			}

			return items;
		}
	}
}
