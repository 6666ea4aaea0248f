/*
 * A UI panel that adds no setup of its own and can move another panel's cherry root under itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUI_Mask : UIBase {
    public override void Init() {
        base.Init();
    }

    public override void OnEnter(params object[] paras) {
        base.OnEnter(paras);
    }

    public void RentUI() {
        // Assigning transform.parent directly keeps the cherry root's world position, so it stays
        // where it is on screen.
        Single<UGUIManager>.m_Instance.GetUI<UGUI_NewClear>("UGUI_NewClear").mCherryRoot.transform.parent = resource.transform;
    }
}
