/*
 * Base for the shop screens: Show, Hide and Cancel call the virtual OnShow, OnClosed and
 * OnCancled, which subclasses override and chain to. Showing turns on the shop camera and
 * activates the panel; closing or cancelling turns it off, deactivates the panel, then raises
 * closed or cancled. OnItemSelected lets subclasses pass a chosen item to itemSelected listeners.
 */
using System;
using UnityEngine;

namespace TallaFen.Tools.Shop.View
{
	public class ShopPanel : MonoBehaviour
	{
		public event Action closed;

		public event Action cancled;
		public event Action<IShopItem> itemSelected;

		protected virtual void OnClosed()
		{
			Shop.Inst.DisableCamera();
			this.gameObject.SetActive(false);
			if (this.closed != null)
			{
				this.closed();
			}
		}

		protected virtual void OnCancled()
		{
			Shop.Inst.DisableCamera();
			this.gameObject.SetActive(false);
			if (this.cancled != null)
			{
				this.cancled();
			}
		}

		protected virtual void OnShow()
		{
			Shop.Inst.EnableCamera();
			this.gameObject.SetActive(true);
		}

		protected virtual void OnItemSelected(IShopItem pItem)
		{
			if (this.itemSelected != null)
			{
				this.itemSelected(pItem);
			}
		}

		public bool Visible
		{
			get
			{
				// Also false when a parent object is inactive.
				return this.gameObject.activeInHierarchy;
			}
		}

		public void Show()
		{
			this.OnShow();
		}
		/// <summary>
		///  hide
		/// </summary>
		public void Hide()
		{
			this.OnClosed();
		}

		/// <summary>
		/// cancel
		/// </summary>
		public void Cancel()
		{
			this.OnCancled();
		}
	}
}
