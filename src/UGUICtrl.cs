using UnityEngine;
using UnityEngine.UI;

// 固定GRID除不尽时，最后一行不会被裁剪，使得排版好看
public static class UGUICtrl
{
    /********************************************************/
    /*                      自动生成                        */
    /********************************************************/
    // pPerLineNum：每行个数
    // pSubItemNum：列表个数
    public static void FixedGridRange(this GridLayoutGroup grid, int pPerLineNum, int pSubItemNum)
    {
        // 获取行数
        int lineNum = pSubItemNum / pPerLineNum + (pSubItemNum % pPerLineNum == 0 ? 0 : 1);
        // 获取GRID的高度
        float gridHeight = (grid.cellSize.y + grid.spacing.y) * (lineNum - 1) + (lineNum > 1 ? grid.cellSize.y : 0);
        // 获取GRID父节点RECT
        RectTransform parentRect = grid.transform.parent.GetComponent<RectTransform>();
        // 最终高度小于父亲高度则不需要修改偏移
        if (gridHeight < parentRect.sizeDelta.y)
        {
            return;
        }
        // 获取GRID的偏移量，修改偏移量
        Vector2 pos = grid.GetComponent<RectTransform>().offsetMin;
        pos.y = -(gridHeight - parentRect.sizeDelta.y);
        grid.GetComponent<RectTransform>().offsetMin = pos;
    }




    /*
     *  比例换算：根据当前滚动条滚动的行数，计算应该滚动的比例值
     * 
     * 解释：                             seeIndex
     *                  |<--seeHeight-->|<--               -->|
     *  mask    ____________________________________ ___________
     *         |                                |     |           |
     *  seeY   |             |________|         |    allHeight  |
     *         |                                |     |           |
     *         |________________________________|     |___________|
     * 
     * 参数：
     *      pPerLineNum：每行个数
     *      pSubItemNum：列表个数
     *      seeIndex：要看的Item索引号（期望显示到顶端的位置上，以第一个为0的编号模式）
     *      maskHeight：mask的大小（通常是UI的范围）
     *  返回：
     *      seeHeight:要看的区域的高度
     *      allHeight：所有区域的高度
     *      返回1：滚动条滚动值范围是0-1，1相当于往下滚动到底部进行显示。
     */
    public static float GetScrollViewRate(this GridLayoutGroup grid, int pPerLineNum, int pSubItemNum, int seeIndex, float maskHeight)
    {
        // 获取行数
        int lineNum = pSubItemNum / pPerLineNum + (pSubItemNum % pPerLineNum == 0 ? 0 : 1);
        // 获取GRID的高度
        float gridHeight = (grid.cellSize.y + grid.spacing.y) * (lineNum - 1) + (lineNum > 1 ? grid.cellSize.y : 0);
        // 获取所需展示终端的范围
        int seeLineIndex = (seeIndex) / pPerLineNum;
        float seeHeight = seeLineIndex * (grid.cellSize.y + grid.spacing.y) + grid.cellSize.y;
        // 如果展示终端高度比mask小则不需要滚动条进行滚动
        if (seeHeight < maskHeight)
        {
            return 1;
        }
        // 比例换算并返回
        return Mathf.Max(0.0f, 1.0f - (seeHeight - maskHeight) / (gridHeight - maskHeight));
    }



    /********************************************************/
    /*                      手动生成                        */
    /********************************************************/

    /*
     *  启动：停止GridLayoutGroup；
     */
    public static void StartMaskNoViewSubItem(this GridLayoutGroup grid)
    {
        grid.enabled = false;
    }

    public static void MaskNoBiewSubItemUpdate(this GridLayoutGroup grid, int maskHeight, int floatLineNum)
    {
    }

    public static void EndMaskNoViewSubItem(this GridLayoutGroup grid)
    {
        grid.enabled = true;
    }
}
