/*
 * Shows short-lived text tips under Canvas/TipsRoot, and Init must run first to load the prefab
 * and find that root. Add instantiates the tips prefab, by default clearing earlier tips, and
 * wraps it in a TipsUnit that slides it vertically and fades it. Update runs each unit and
 * destroys it once its movement and fade have both finished.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class TipsManager : BaseManager<TipsManager>
{
    private GameObject prefab;
    private GameObject tipsRoot;
    private List<TipsUnit> tipsList;
    string abName = "ui/tips";
    string prefabPath = "ui/tips";
    public override bool Init(params object[] pParas)
    {
        tipsList = new List<TipsUnit>();
        prefab = Resources.Load<GameObject>("Prefab/tips");
        tipsRoot = GameObject.Find("Canvas/TipsRoot");
        return base.Init(pParas);
    }
    public void Add(string content, float time = 1.2f, bool isRemoveOther = true, float beginPos = -60, float endPos = 60, float beginAlpha = 1, float endAlpha = 0, float beginRate = 0.8f)
    {
        if (isRemoveOther)
        {
            // i is incremented and decremented together, so it stays at 0: the first tip is
            // released and removed again and again until the list is empty.
            for (int i = 0; i < tipsList.Count; i++, i--)
            {
                tipsList[i].Realease();
                tipsList.RemoveAt(i);
            }
        }
        GameObject obj = GameObject.Instantiate(prefab);
        obj.SetParent(tipsRoot);
        TipsUnit unit = new TipsUnit(obj,content, time, beginPos, endPos, beginAlpha, endAlpha,beginRate);
        tipsList.Add(unit);
    }
    public void Clear()
    {
        for (int i = 0; i < tipsList.Count; i++)
        {
            tipsList[i].Realease();
        }
        tipsList.Clear();
    }
    public override void Update(float SecTime)
    {
        for (int i = 0; i < tipsList.Count; i++)
        {
            if (tipsList[i].Run(SecTime))
            {
                tipsList[i].Realease();
                tipsList.RemoveAt(i);
                i--;
            }
        }
    }
    public class TipsUnit
    {
        private GameObject obj;
        private CanvasGroup cg;
        private clTimerBetweenValue pos;
        private clTimerBetweenValue alpha;
        private float AlphaBeginRate;
        /// <summary>
        /// The tip's height is set to its text's preferred height plus 20. The fade takes the last
        /// (1 - rate) share of the total time: with time 1.2 and rate 0.8 it lasts 0.24 s and
        /// starts once the move reaches 80%, near 0.96 s.
        /// </summary>
        public TipsUnit(GameObject _obj, string content, float time, float beginPos, float endPos, float beginAlpha, float endAlpha,float _alphaBeginRate)
        {
            obj = _obj;
            cg = obj.GetComponent<CanvasGroup>();
            Text text = obj.ExtFindChild("des").GetComponent<Text>();
            text.text = content;
            RectTransform rt = obj.GetComponent<RectTransform>();
            Vector2 sizedelta = rt.sizeDelta;
            sizedelta.y = text.preferredHeight + 20;
            rt.sizeDelta = sizedelta;
            AlphaBeginRate = _alphaBeginRate;
            pos = new clTimerBetweenValue(time, beginPos, endPos, false);
            alpha = new clTimerBetweenValue(time * (1 - AlphaBeginRate), beginAlpha, endAlpha, false);
            obj.SetLocalPosY(pos.mfBeginValue);
            cg.alpha = alpha.mfBeginValue;
        }
        /// <summary>
        /// Returns true when the move had already finished, or when the move and the fade both
        /// finish on this call. The fade advances only once the move's rate reaches AlphaBeginRate.
        /// </summary>
        public bool Run(float SecTime)
        {
            if (pos.isFinished())
            {
                return true;
            }
            obj.SetLocalPosY(pos.fRun(SecTime));
            if (pos.getRate() >= AlphaBeginRate)
            {
                cg.alpha = alpha.fRun(SecTime);
            }
            if (pos.isFinished() && alpha.isFinished())
            {
                return true;
            }
            return false;
        }
        public void Realease()
        {
            GameObject.Destroy(obj);
        }
    }
}
