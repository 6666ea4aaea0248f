/*
 * Splits a vertical GridLayoutGroup's children into rows and keeps only the rows near the parent
 * ScrollRect's visible window active. The constructor measures the grid once from cellSize and
 * spacing, cuts the children into GridRange rows and fixes how far the view centre can travel.
 * StartMaskNoViewSubItem makes a first pass that shows the rows near the current scroll position
 * and hides all others. MaskNoBiewSubItemUpdate is then called repeatedly: it freezes the grid on
 * its third call and after that moves the shown band with the scroll position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/*
 *  垂直的GridLater，支持Mask裁剪显示
 */
public class UGUICtrl_GridVertical
{
    /* 
     *  GridRange:针对于一行的东西，相当于一个节点，进行管理控制该行子节点的生命周期；
     */
    private class GridRange
    {
        /// <summary>
        /// Children of one grid row, in child order; the last row may hold fewer than perLineNum.
        /// </summary>
        List<GameObject> mObjs;
        public GridRange()
        {
            mObjs = new List<GameObject>();
        }

        public void AddObj(GameObject obj)
        {
            mObjs.Add(obj);
        }

        public void Show()
        {
            int length = mObjs.Count;
            for (int i = 0; i < length; i++)
            {
                mObjs[i].SetActive(true);
            }
        }
        public void Hide()
        {
            int length = mObjs.Count;
            for (int i = 0; i < length; i++)
            {
                mObjs[i].SetActive(false);
            }
        }
    }

    private GridLayoutGroup mGrid;
    private ScrollRect mSr;

    private float mAllHeight;
    private float mMaskHeight;

    private float mHalfHeight;
    private float mCellHeight;
    private float mSpaceHeight;
    /// <summary>
    /// Height of one row plus the gap below it; dividing a pixel position by it gives a row index.
    /// </summary>
    private float mFloorHeight;

    private int mFloatLineNum;

    private int mItemBeginIndex; // 起始显示的Item序号

    private int mLineNum; // 行数
    private List<GridRange> mGridRanges;
    /// <summary>
    /// Rows shown by the first pass in StartMaskNoViewSubItem; HideItem leaves these active while
    /// mFirstShowFlag is set.
    /// </summary>
    private List<int> mFirstShowIndex;
    private bool mFirstShowFlag;
    private bool mIsRunning;


    /*  范围 */
    private float mBeginCenterPos;
    private float mEndCenterPos;

    public UGUICtrl_GridVertical(GridLayoutGroup grid, int ItemNum, int perLineNum, float maskHeight, int floatLineNum, int itemBeginIndex = 1)
    {
        // Row count is rounded up: 10 items at 4 per line give 3 rows, and with cell 100 and
        // spacing 10 the height below is 110 * 2 + 100 = 320.
        mLineNum = ItemNum / perLineNum + (ItemNum % perLineNum == 0 ? 0 : 1);
        mGrid = grid;
        mCellHeight = grid.cellSize.y;
        mSpaceHeight = grid.spacing.y;
        mFloorHeight = mCellHeight + mSpaceHeight;
        mAllHeight = (mCellHeight + mSpaceHeight) * (mLineNum - 1) + (mLineNum > 1 ? mCellHeight : 0);
        mMaskHeight = maskHeight;
        mFloatLineNum = floatLineNum;
        mSr = mGrid.transform.parent.GetComponent<ScrollRect>();
        mItemBeginIndex = itemBeginIndex;

        mGridRanges = new List<GridRange>();
        mFirstShowIndex = new List<int>();
        mFirstShowFlag = false;
        mIsRunning = false;

        // 行切割与初始化
        for (int i = 0; i < mLineNum; i++)
        {
            GridRange gridRange = new GridRange();
            for (int j = 0; j < perLineNum; j++)
            {
                // The child index starts at itemBeginIndex, so with the default of 1, child 0 is
                // never put in a row; the break ends a short last row at childCount.
                int pos = i * perLineNum + j + mItemBeginIndex;
                if (pos >= grid.transform.childCount)
                {
                    break;
                }
                gridRange.AddObj(grid.transform.GetChild(pos).gameObject);
            }
            mGridRanges.Add(gridRange);
        }

        mHalfHeight = mMaskHeight / 2;

        /* 设置位置范围 */
        mBeginCenterPos = mHalfHeight;
        // The view centre runs from half a mask below the top to half a mask above the bottom, so
        // scroll value 0 puts the mask's top edge on the grid's top.
        mEndCenterPos = mAllHeight - mHalfHeight;
    }

    /******************/
    /*   Public API   */
    /******************/

    /*
     *  启动 : mask外不见的子项将不会被设置显示
     *  显示：从mask顶端开始显示；停止GridLayoutGroup；
     */
    public void StartMaskNoViewSubItem()
    {
        mIsRunning = true;
        mDelayRun = 0;
        mFirstShowIndex.Clear();
        mFirstShowFlag = true;
        // Runs the update with the flag set so the rows it shows are recorded, then HideItem hides
        // every other row; clearing the flag makes later HideItem calls hide everything.
        _MaskNoBiewSubItemUpdate();
        HideItem();
        mFirstShowFlag = false;
    }

    public void ShowItem()
    {
        int count = mGridRanges.Count;
        for (int i = 0; i < count; i++)
        {
            mGridRanges[i].Show();
        }
    }
    /*
     *  隐藏的GameObject将不能开始UI渲染。导致在进行RectTransform大小设置时，
     *  设置信息无法被调用执行(原因是未激活，且RectTransform没被开放出来，并不能从外界访问到)。
     *  所以：在设置【GridLayoutGroup】时，先执行显示所有的显示项。
     */
    public void HideItem()
    {
        int count = mGridRanges.Count;
        // 对隐藏所有项进行限定
        if (mFirstShowFlag)
        {
            for (int i = 0; i < count; i++)
            {
                if (mFirstShowIndex.Contains(i))
                {
                    continue;
                }
                mGridRanges[i].Hide();
            }
            return;
        }

        for (int i = 0; i < count; i++)
        {
            mGridRanges[i].Hide();
        }
    }

    int mDelayRun;
    public void MaskNoBiewSubItemUpdate()
    {
        if (!mIsRunning)
        {
            return;
        }
        if (mDelayRun < 3)
        {
            mDelayRun++;
            if (mDelayRun == 3)
            {
                // The first calls only count. On the third call the grid is disabled so it stops
                // repositioning children, and the recursive call, now past the counter, runs the
                // real update at once.
                mGrid.enabled = false;
                MaskNoBiewSubItemUpdate();
            }
            return;
        }
        _MaskNoBiewSubItemUpdate();
    }

    public void _MaskNoBiewSubItemUpdate()
    {
        // 取得拉动行数
        float value = 1.0f - mSr.verticalNormalizedPosition;
        // 计算范围
        float centerPos = mBeginCenterPos + (mEndCenterPos - mBeginCenterPos) * value;
        // 计算起始显示项
        float startPos = centerPos - mHalfHeight - mFloatLineNum * mFloorHeight;
        // 计算末尾显示项
        float endPos = centerPos + mHalfHeight + mFloatLineNum * mFloorHeight;

        // Example: mask 200, total 320, row 110, one float line, scrolled to the top: centre 100,
        // startPos -110, endPos 310, so rows -1 (clamped to 0) through 2 are shown. The cast
        // truncates toward zero.
        int startRow = (int)(startPos / mFloorHeight);
        int endRow = (int)(endPos / mFloorHeight);
        if (startRow < 0)
        {
            startRow = 0;
        }
        if (endRow >= mGridRanges.Count)
        {
            endRow = mGridRanges.Count - 1;
        }

        // 打开显示项范围
        for (int i = startRow; i <= endRow; i++)
        {
            mGridRanges[i].Show();
        }


        // 如果是第一次打开，则将所打开的Item设置并存储，阻止继续关闭
        if (mFirstShowFlag)
        {
            for (int i = startRow; i <= endRow; i++)
            {
                mFirstShowIndex.Add(i);
            }
        }

        /* 隐藏范围之外的范围 */

        int last = startRow - 1;
        // Every row before and after the band is hidden, so a scroll of several rows between two
        // calls leaves none of the rows it passed active.
        int next = endRow + 1;
        for (; last >= 0 && last < mGridRanges.Count; last--)
        {
            mGridRanges[last].Hide();
        }
        for (; next >= 0 && next < mGridRanges.Count; next++)
        {
            mGridRanges[next].Hide();
        }
    }

    public void EndMaskNoViewSubItem()
    {
        mGrid.enabled = true;
    }
}
