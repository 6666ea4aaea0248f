/*
 * Lays out shop items in a horizontal row under this object, scrolls the row with the mouse or
 * touch, and enlarges the items near the screen centre. Items are added first; then Init or Show
 * measures one item's world width from the camera, places item i that many widths right of centre,
 * and sets the scroll bounds. Every scroll step goes through Drag, which checks bounds, recomputes
 * the centred index from the row's x and rescales items. On release, ContinueDrag coasts with
 * decaying speed and RejustItemToCenter snaps to the nearest item. Pointer input is ignored while
 * DoDrag runs.
 */
namespace TallaFen.Tools.Shop.View
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public class ListControl : MonoBehaviour
	{
		/// <summary>
		/// Speed lost by coasting on each frame (not each second), in world units per second.
		/// </summary>
		private const float ACCELERATION_SCROLL = 0.2f;
		/// <summary>
		/// Coasting stops once the speed magnitude is at or below this, in world units per second.
		/// </summary>
		private const float SPEED_CONTINUE_SCROLL_MIN = 1f;
		/// <summary>
		/// Scales the snap-back peak speed: 16 world units per second for each item width still to
		/// travel.
		/// </summary>
		private const float SPEED_REJUST = 16f;

		/// <summary>
		/// Items in display order; item i is placed i item widths right of centre, and
		/// mLeftScrolledCount indexes this list.
		/// </summary>
		private List<IShopItem> mItems = new List<IShopItem>();

		/// <summary>
		/// Cached reciprocals: of the screen width in pixels (set in Start) and of the item world
		/// width (set in ResetControl).
		/// </summary>
		private float SCREEN_WIDTH_INVERSE, ITEM_WIDTH_INVERSE;

		/// <summary>
		/// World-space x distance between neighbouring items, measured in ResetControl from
		/// m_ItemWidth.
		/// </summary>
		private float mItemWorldWidth = 1;

		/// <summary>
		/// World width of the whole screen at the item depth, item width divided by m_ItemWidth;
		/// e.g. 2 units and 0.5 give 4.
		/// </summary>
		private float mScreenWorldWidth;

		/// <summary>
		/// Index of the item nearest the screen centre.
		/// </summary>
		private int mLeftScrolledCount = 0;

		private Vector3 mMouseDownPosition, mMouseUpPosition;

		private Vector3 mMousePos;
		private float mPointerDownTime, mPointerUpTime;
		/// <summary>
		/// Signed distance scrolled left since the row was last known to be centred;
		/// RejustItemToCenter uses it to find how far off centre the row is, so it is zeroed at
		/// every centred rest point.
		/// </summary>
		private float mTotalLeftOffset = 0;

		/// <summary>
		/// World units per second measured on release, positive when the row moves left;
		/// ContinueDrag decays it.
		/// </summary>
		private float mDragSpeed;

		/// <summary>
		/// Position of this object at Awake; scroll indexes and bounds are measured from its x.
		/// </summary>
		private Vector3 mBasePos;

		private System.Collections.IEnumerator mContinueDragCoroutine, mRejustCoroutine, mDoDragCoroutine;
		IShopItem mItemOnShow;
		private bool mScrolling;

		/// <summary>
		/// Bounds on leftward scroll from mBasePos, set by Init.
		/// </summary>
		private float mMinScrollDistance, mMaxScrollDistance;
		public Camera m_Camera;
		public float m_ItemZBeforeCamera = 10;

		//默认的放大比例
		public float m_ScaleIncrement = 0.6F;

		/// <summary>
		/// Gap between item centres as a fraction of screen width; 0.5 puts the next item at the
		/// right screen edge.
		/// </summary>
		public float m_ItemWidth = 0.5f;
		public bool m_EnableDrag = true;
		public AudioClip m_Audio;

		public event Action<IShopItem> CurrentItemChanged;

		public bool EnableDrag
		{
			get { return this.m_EnableDrag; }
			set { this.m_EnableDrag = value; }
		}

		/// <summary>
		/// A new value plays the list sound and raises CurrentItemChanged; the same value does
		/// nothing, so repeated drag frames over one item stay silent.
		/// </summary>
		private int LeftScrolledCount
		{
			get { return this.mLeftScrolledCount; }
			set
			{
				if (this.mLeftScrolledCount != value)
				{
					this.mLeftScrolledCount = value;
					this.PlayAudio();
					this.OnCurrentItemChanged(this.CurrentItem);
				}
			}
		}

		/// <summary>
		/// On a change to a non-null activated item, plays that item's own sound.
		/// </summary>
		private IShopItem ItemOnShow
		{
			get { return this.mItemOnShow; }
			set
			{
				if (mItemOnShow != value)
				{
					this.mItemOnShow = value;
					if (this.mItemOnShow != null && this.mItemOnShow.IsActivated)
					{
						mItemOnShow.PlayAudio();
					}
				}
			}
		}

		/// <summary>
		/// Item at mLeftScrolledCount, or null when the list is empty or the index is out of range.
		/// </summary>
		public IShopItem CurrentItem
		{
			get
			{
				if (this.mItems.Count == 0)
				{
					return null;
				}

				if (this.mLeftScrolledCount >= 0 && this.mLeftScrolledCount < this.mItems.Count)
				{
					return this.mItems[this.mLeftScrolledCount];
				}

				return null;
			}
		}

		/// <summary>
		/// 存放每个Item的初始值
		/// </summary>
		private static Hashtable mItemBaseScala = new Hashtable();

		/// <summary>
		/// Records the item's local scale only the first time it is seen; the table is static, so
		/// that scale is shared by every ListControl, never replaced, and used by CaculateScale and
		/// ClearItems.
		/// </summary>
		public void AddItem(IShopItem pItem)
		{
			this.mItems.Add(pItem);
			if (!mItemBaseScala.ContainsKey(pItem))
				mItemBaseScala.Add(pItem, pItem.Trans.localScale);
		}

		public void AddItems(IEnumerable<IShopItem> pItems)
		{
			foreach (IShopItem item in pItems)
			{
				AddItem(item);
			}
		}

		/// <summary>
		/// Removes only the list entry; the item's transform, parent and recorded base scale are
		/// left as they are.
		/// </summary>
		public void RemoveItem(IShopItem pItem)
		{
			if (mItems.Contains(pItem))
			{
				mItems.Remove(pItem);
			}
		}

		public void RemoveItems(IEnumerable<IShopItem> pItems)
		{
			foreach (IShopItem item in pItems)
			{
				this.RemoveItem(item);
			}
		}

		/// <summary>
		/// Parks every item under the shop's item-model object, hidden and back at its base scale,
		/// then empties the list.
		/// </summary>
		public void ClearItems()
		{
			Transform itemModelsTrans = Shop.Inst.m_ItemModels.transform;
			foreach (var item in this.mItems)
			{
				item.Trans.gameObject.SetActive(false);
				item.Trans.SetParent(itemModelsTrans);
				if (mItemBaseScala.ContainsKey(item))
					item.Trans.localScale = (Vector3)mItemBaseScala[item];
			}
			this.mItems.Clear();
		}

		/// <summary>
		/// Re-measures and re-lays out the items, so items must be added before this is called.
		/// </summary>
		public void Show()
		{
			this.Init();
			this.gameObject.SetActive(true);
		}

		public void Hide()
		{
			this.ClearItems();
			this.ResetControl();
			this.gameObject.SetActive(false);
		}

		/// <summary>
		/// ResetControl must run first because it computes mItemWorldWidth, used by both the layout
		/// and the bounds. Example: 3 items of width 2 give bounds -1.9 and 5.9, so the row's x may
		/// range from base-5.9 to base+1.9.
		/// </summary>
		public void Init()
		{
			this.ResetControl();
			this.PositionItems();
			mMinScrollDistance = -mItemWorldWidth + 0.1f;
			mMaxScrollDistance = mItems.Count * mItemWorldWidth - 0.1f;
			this.gameObject.SetActive(true);
		}

		/// <summary>
		/// 将屏幕距离转成ViewPort距离
		/// </summary>
		/// <param name="pCamera">相机</param>
		/// <param name="pZBeforeCamera">Item距离相机的纵深距离</param>
		/// <param name="pLength">width of user want to measure in screen space </param>
		/// <returns>viewport distance of width on user item out of camera </returns>
		public static float ScreenToView(Camera pCamera, float pZBeforeCamera, float pLength)
		{
			// Both ends sit at mid-height and the same depth, so only the pixel span counts; on a
			// full-screen camera 500 px of a 1000 px screen gives 0.5.
			float y = Screen.height * 0.5f;
			float z = pCamera.nearClipPlane + pZBeforeCamera;
			var targetPointStart = new Vector3(0, y, z);
			var targetPointEnd = new Vector3(pLength, y, z);
			var viewStart = pCamera.ScreenToViewportPoint(targetPointStart);
			var viewEnd = pCamera.ScreenToViewportPoint(targetPointEnd);
			return viewEnd.x - viewStart.x;
		}

		/// <summary>
		/// 重置缩放比例
		/// </summary>
		/// <param name="pItem"></param>
		internal void ResetItemScale(IShopItem pItem)
		{
			// Items never added have no recorded scale and are left unchanged.
			if (!mItemBaseScala.ContainsKey(pItem))
				return;
			pItem.Trans.localScale = (Vector3)mItemBaseScala[pItem];
		}

		/// <summary>
		/// 滚动到某个Item
		/// </summary>
		/// <param name="pItem"></param>
		internal void ScrollToItem(IShopItem pItem)
		{
			var item = pItem;

			var current = this.CurrentItem;

			// A null target means the first item.
			if (item == null)
			{
				item = this.mItems[0];
			}

			int count;
			if (item == current)
			{
				count = 0;
			}
			else
			{
				int targetIndex = this.mItems.IndexOf(item);
				if (current == null)
				{
					count = targetIndex == 0 ? -1 : targetIndex;
				}
				else
				{
					int currentIndex = this.mItems.IndexOf(current);
					// Example: centred on index 1 with target index 3 gives 2, a scroll of two
					// item widths to the left.
					count = targetIndex - currentIndex;
				}
			}

			if (count == 0)
			{
				this.CaculateScale(current);
			}
			else
			{
				// The index is set directly, bypassing the property, so no sound or event fires
				// here; Drag then recomputes it through the property, and the event is raised once
				// below with the target item.
				this.mLeftScrolledCount += count;
				this.Drag(count * mItemWorldWidth);
				// The row is now centred on the target, so a later snap-back must not undo this
				// jump.
				mTotalLeftOffset = 0;
			}
			OnCurrentItemChanged(item);
		}

		protected virtual void OnCurrentItemChanged(IShopItem pItem)
		{
			if (this.CurrentItemChanged != null)
			{
				this.CurrentItemChanged(pItem);
			}
		}

		private void ResetControl()
		{
			// Stops any running motion first so no coroutine keeps moving the row after the reset.
			if (this.mDoDragCoroutine != null)
			{
				this.StopCoroutine(this.mDoDragCoroutine);
			}

			if (this.mContinueDragCoroutine != null)
			{
				this.StopCoroutine(this.mContinueDragCoroutine);
			}

			if (this.mRejustCoroutine != null)
			{
				this.StopCoroutine(this.mRejustCoroutine);
			}

			float x = 0;
			float y = Screen.height * 0.5f;
			float z = m_Camera.nearClipPlane + m_ItemZBeforeCamera;

			//像素到世界坐标的转换
			x = Screen.width * 0.5f;
			// One item's world width is the distance from the screen centre to a point m_ItemWidth
			// screen widths to its right, at the item depth; with m_ItemWidth 0.5 that point is
			// the right screen edge.
			var screenPointStart = new Vector3(x, y, z);
			var v3WorldStart = m_Camera.ScreenToWorldPoint(screenPointStart);

			x = (m_ItemWidth + 0.5f) * Screen.width;
			var screenPointEnd = new Vector3(x, y, z);
			var v3WorldEnd = m_Camera.ScreenToWorldPoint(screenPointEnd);

			mItemWorldWidth = v3WorldEnd.x - v3WorldStart.x;
			// The reciprocal and the screen world width both depend on this width and are
			// refreshed with it.
			ITEM_WIDTH_INVERSE = 1 / mItemWorldWidth;
			mScreenWorldWidth = mItemWorldWidth / m_ItemWidth;
			mLeftScrolledCount = 0;
			mTotalLeftOffset = 0;
			x = 0;
			y = 1;
			z = 0;

			this.transform.position = new Vector3(x, y, z);

			// Null never plays audio, so clearing the shown item is silent.
			this.ItemOnShow = null;
			this.mScrolling = false;
		}

		private void PositionItems()
		{
			float centerX = Screen.width * 0.5f;
			float itemX = 0;
			float centerY = Screen.height * 0.5f;
			float z = m_Camera.nearClipPlane + m_ItemZBeforeCamera;

			for (int i = 0; i < this.mItems.Count; i++)
			{
				var item = this.mItems[i];
				// Item i goes at centerX + i × m_ItemWidth × screen width pixels; on a 1000 px
				// screen with 0.5 that is 500, 1000, 1500 px.
				itemX = i * Screen.width * m_ItemWidth + centerX;
				var screenPoint = new Vector3(itemX, centerY, z);

				var worldPos = m_Camera.ScreenToWorldPoint(screenPoint);
				item.Trans.position = worldPos;
				// Parenting after placement keeps each item's world position, after which it moves
				// with the row.
				item.Trans.SetParent(this.transform);
				item.Trans.gameObject.SetActive(true);
			}
		}

		internal void Drag(float pForwardLeftOffset)
		{
			// The whole step is rejected, not clipped, when the resulting x would leave the
			// bounds.
			if (!this.CheckDragEnabled(pForwardLeftOffset))
			{
				return;
			}
			mTotalLeftOffset += pForwardLeftOffset;

			var pos = this.transform.position;
			// A positive offset moves the row left, bringing higher indexes toward the centre.
			pos.x -= pForwardLeftOffset;
			this.transform.position = pos;
			this.UpdateScrollCountOnDrag();

			var itemCurrent = this.CurrentItem;
			IShopItem itemRight = null;
			IShopItem itemLeft = null;

			int rightIndex, leftIndex;

			// Either branch picks the neighbours at index ±1; only the current item and these two
			// are rescaled per step.
			if (pForwardLeftOffset > 0)
			{
				rightIndex = mLeftScrolledCount + 1;
				leftIndex = mLeftScrolledCount - 1;
			}
			else
			{
				rightIndex = mLeftScrolledCount - 1;
				leftIndex = mLeftScrolledCount + 1;
			}
			if (rightIndex >= 0 && rightIndex < mItems.Count)
			{
				itemRight = this.mItems[rightIndex];
			}
			if (leftIndex >= 0 && leftIndex < mItems.Count)
			{
				itemLeft = this.mItems[leftIndex];
			}

			this.CaculateScale(itemLeft);
			this.CaculateScale(itemCurrent);
			this.CaculateScale(itemRight);
		}

		private void CaculateScale(IShopItem pItem)
		{
			if (pItem == null)
			{
				return;
			}

			//计算变大
			Vector3 centerScreenPos = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
			centerScreenPos = m_Camera.ScreenToWorldPoint(centerScreenPos);

			//distance of Item to the screen center
			float distance = Mathf.Abs(pItem.Trans.position.x - centerScreenPos.x);

			// The factor falls linearly from 1 + m_ScaleIncrement at the centre to 1 at one item
			// width away; with 0.6, an item half a width off centre gets 1.3.
			float scale = 1 + (1 - distance * ITEM_WIDTH_INVERSE) * m_ScaleIncrement;

			// Beyond one width the formula would dip below 1, so it is held at 1.
			if (distance >= mItemWorldWidth)
			{
				scale = 1;
			}
			// Scaling from the recorded base scale keeps repeated calls from compounding.
			var itemScale = (Vector3)mItemBaseScala[pItem];
			itemScale *= scale;
			pItem.Trans.localScale = itemScale;
		}

		private void UpdateScrollCountOnDrag()
		{
			// Turns the row's offset from mBasePos into the nearest item index. Example: width 2
			// and gap -5.2 truncate to -2 with remainder -1.2, past half a width, so count becomes
			// -3 and then index 3.
			float gap = this.transform.position.x - mBasePos.x;
			int count = (int)(gap / this.mItemWorldWidth);
			float remainder = gap - count * mItemWorldWidth;
			if (remainder > mItemWorldWidth * 0.5f)
			{
				count++;
			}

			if (remainder < -this.mItemWorldWidth * 0.5f)
			{
				count--;
			}

			// Moving left gives a negative gap, hence the sign flip; with an empty list the upper
			// clamp yields -1, and CurrentItem returns null.
			count = -count;

			count = count < 0 ? 0 : count;
			count = count > this.mItems.Count - 1 ? this.mItems.Count - 1 : count;
			this.LeftScrolledCount = count;
		}

		private bool CheckDragEnabled(float pForwardLeftOffset)
		{
			float min = mBasePos.x - mMaxScrollDistance;
			float max = mBasePos.x - mMinScrollDistance;

			// The position after applying the offset is tested, so an offset of 0 tests where the
			// row is now.
			float currentPos = this.transform.position.x - pForwardLeftOffset;

			return currentPos >= min && currentPos <= max;
		}

		private void AfterDrag()
		{
			// Coasting starts only if the row is still within bounds.
			if (this.CheckDragEnabled(0))
			{
				this.StartCoroutine(this.mContinueDragCoroutine = this.ContinueDrag());
			}
		}

		private IEnumerator RejustItemToCenter()
		{
			float dragOffset = 0;
			// Keeps only the part past the last whole item width, with its sign; e.g. width 2 and
			// offset 5.4 leave 1.4.
			float absOffset = Mathf.Abs(mTotalLeftOffset);

			while (absOffset > this.mItemWorldWidth)
			{
				absOffset -= this.mItemWorldWidth;
			}
			float offset = mTotalLeftOffset > 0 ? absOffset : -absOffset;
			// Past half a width the row carries on to the next item (1.4 of 2 moves a further 0.6)
			// unless that step is out of bounds, in which case it goes back; otherwise it goes
			// back (0.6 moves -0.6).
			if (absOffset > mItemWorldWidth * 0.5f)
			{
				if (offset > 0)
				{
					dragOffset = mItemWorldWidth - offset;
				}
				else
				{
					dragOffset = -mItemWorldWidth - offset;
				}
				if (!this.CheckDragEnabled(dragOffset))
				{
					dragOffset = -offset;
				}
			}
			else
			{
				dragOffset = -offset;
			}
			// Peak speed grows with the distance; each frame's speed is that peak times the
			// fraction still left, so the motion slows near centre.
			float maxSpeed = Mathf.Abs(dragOffset) * ITEM_WIDTH_INVERSE * SPEED_REJUST;
			float speed = 0;
			float stepOffset = 0;
			float restOffset = 0;
			float totalOffset = dragOffset;
			while (dragOffset != 0)
			{
				speed = Mathf.Lerp(0, maxSpeed, Mathf.Abs(dragOffset) / Mathf.Abs(totalOffset));
				speed = dragOffset > 0 ? speed : -speed;
				stepOffset = speed * Time.deltaTime;
				restOffset = dragOffset - stepOffset;
				// When the step would overshoot, or is too small to change the remainder in float
				// arithmetic, the whole remainder is taken so the loop ends.
				if (dragOffset > 0 && restOffset < 0 || dragOffset < 0 && restOffset > 0 || restOffset == dragOffset)
				{
					stepOffset = dragOffset;
				}
				this.Drag(stepOffset);
				dragOffset -= stepOffset;
				yield return new WaitForEndOfFrame();
			}
			mTotalLeftOffset = 0;
		}

		/// <summary>
		/// Moves the row a fixed distance at constant speed while blocking input; pSpeed must be
		/// non-zero and share the distance's sign, or the remainder never reaches zero.
		/// </summary>
		private IEnumerator DoDrag(float pLeftScrollDistance, float pSpeed)
		{
			this.mScrolling = true;
			float speed = pSpeed;

			float stepOffset = 0;
			float restOffset = 0;
			float dragOffset = pLeftScrollDistance;
			while (dragOffset != 0)
			{
				stepOffset = speed * Time.deltaTime;
				restOffset = dragOffset - stepOffset;
				// The final step is clipped to land exactly on the target.
				if (dragOffset > 0 && restOffset < 0 || dragOffset < 0 && restOffset > 0)
				{
					stepOffset = dragOffset;
					dragOffset = 0;
				}
				else
				{
					dragOffset -= stepOffset;
				}
				this.Drag(stepOffset);
				yield return new WaitForEndOfFrame();
			}

			this.mScrolling = false;
		}

		private IEnumerator ContinueDrag()
		{
			float absSpeed = Mathf.Abs(mDragSpeed);

			float dragOffset = 0;
			// Speed loses 0.2 per frame, so from 10 it coasts about 45 frames; it stops early when
			// the next step would leave the bounds.
			while (absSpeed > SPEED_CONTINUE_SCROLL_MIN)
			{
				dragOffset = mDragSpeed * Time.deltaTime;

				if (!this.CheckDragEnabled(dragOffset))
				{
					break;
				}
				this.Drag(dragOffset);
				mDragSpeed = mDragSpeed > 0 ? mDragSpeed - ListControl.ACCELERATION_SCROLL : mDragSpeed + ListControl.ACCELERATION_SCROLL;
				absSpeed = Mathf.Abs(mDragSpeed);
				yield return new WaitForEndOfFrame();
			}

			// The centred item becomes the shown one, which may play its sound, then the row snaps
			// if it rests between items.
			this.ItemOnShow = this.CurrentItem;
			if (mTotalLeftOffset != 0)
			{
				yield return this.StartCoroutine(this.mRejustCoroutine = this.RejustItemToCenter());
			}
		}

		private void ProcessPointerDown()
		{
			// A new press halts coasting and snapping so the pointer takes over from the current
			// position.
			if (this.mContinueDragCoroutine != null)
			{
				this.StopCoroutine(this.mContinueDragCoroutine);
			}

			if (this.mRejustCoroutine != null)
			{
				this.StopCoroutine(this.mRejustCoroutine);
			}

			mMouseDownPosition = Input.mousePosition;
			mMousePos = mMouseDownPosition;
			mPointerDownTime = Time.time;
			mDragSpeed = 0;
		}

		private void ProcessPointerPress()
		{
			var mouseCurPos = Input.mousePosition;
			float offset = 0;
			if (mouseCurPos.x != mMousePos.x)
			{
				// Converts the pixel move since last frame to world units; 100 px leftward on a
				// 1000 px screen 8 units wide gives 0.8, so the row follows the pointer.
				offset = (mMousePos.x - mouseCurPos.x) * SCREEN_WIDTH_INVERSE * mScreenWorldWidth;
				this.Drag(offset);
			}
			mMousePos = mouseCurPos;
		}

		private void ProcessPointerUp()
		{
			mMouseUpPosition = Input.mousePosition;
			mPointerUpTime = Time.time;
			// Release speed is the average over the whole press: net world distance from press to
			// release divided by its duration.
			float offset = (mMouseDownPosition.x - mMouseUpPosition.x) * SCREEN_WIDTH_INVERSE * mScreenWorldWidth;
			float time = mPointerUpTime - mPointerDownTime;
			mDragSpeed = offset / time;
			this.AfterDrag();
		}

		private void Awake()
		{
			mBasePos = this.transform.position;
		}

		private void Start()
		{
			SCREEN_WIDTH_INVERSE = 1f / Screen.width;
		}

		private void Update()
		{
			// Input is ignored while disabled or while DoDrag runs; press, hold and release are
			// handled in that order within a frame.
			if (this.m_EnableDrag && !this.mScrolling)
			{
				if (Input.GetMouseButtonDown(0))
				{
					ProcessPointerDown();
				}

				if (Input.GetMouseButton(0))
				{
					ProcessPointerPress();
				}

				if (Input.GetMouseButtonUp(0))
				{
					ProcessPointerUp();
				}
			}
		}

		private void PlayAudio()
		{
			Shop.Inst.PlayAudio(this.m_Audio);
		}
	}
}
