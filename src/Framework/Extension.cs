using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*
 * Shorthands on GameObject, Transform and string used all over the UI and stage code.
 */
public static class Extension
{
    /// <summary>
    /// The child at a path of names separated by '/', below the object.
    /// </summary>
    public static Transform ExtFindChild(this GameObject pObj, string pPath)
    {
        return pObj.transform.Find(pPath);
    }

    public static Transform ExtFindChild(this Transform pTrans, string pPath)
    {
        return pTrans.Find(pPath);
    }

    /// <summary>
    /// A pointer click on the object calls pAction with the object; a later call replaces the
    /// action.
    /// </summary>
    public static void AttachUGUIOnClick(this GameObject pObj, Action<GameObject> pAction)
    {
        UGUIClickListener listener = pObj.GetComponent<UGUIClickListener>();
        if (listener == null)
        {
            listener = pObj.AddComponent<UGUIClickListener>();
        }
        listener.m_OnClick = pAction;
    }

    /// <summary>
    /// Parents the object, keeping its local position, rotation and scale.
    /// </summary>
    public static void SetParent(this GameObject pObj, GameObject pParent)
    {
        pObj.transform.SetParent(pParent.transform, false);
    }

    public static void SetLocalPosY(this GameObject pObj, float pY)
    {
        Vector3 pos = pObj.transform.localPosition;
        pos.y = pY;
        pObj.transform.localPosition = pos;
    }

    public static void SetLocalRotateZ(this GameObject pObj, float pZ)
    {
        Vector3 angles = pObj.transform.localEulerAngles;
        angles.z = pZ;
        pObj.transform.localEulerAngles = angles;
    }

    public static void SetLocalScale(this GameObject pObj, float pScale)
    {
        pObj.transform.localScale = new Vector3(pScale, pScale, pScale);
    }

    /// <summary>
    /// Keeps a value on the object in its AttachData component.
    /// </summary>
    public static void AttachData(this GameObject pObj, object pData)
    {
        AttachData attach = pObj.GetComponent<AttachData>();
        if (attach == null)
        {
            attach = pObj.AddComponent<AttachData>();
        }
        attach.data = pData;
    }

    public static T GetAttachData<T>(this GameObject pObj)
    {
        return pObj.GetComponent<AttachData>().GetData<T>();
    }

    /// <summary>
    /// How much a portrait layout made for pWidth x pHeight must shrink to fit the screen's
    /// width: the screen's aspect over the layout's, at most 1.
    /// </summary>
    public static float VerticalScreenGetScaleRate(float pWidth, float pHeight)
    {
        return Mathf.Min(VerticalScreenGetScaleRateWithoutLimit(pWidth, pHeight), 1f);
    }

    public static float VerticalScreenGetScaleRateWithoutLimit(float pWidth, float pHeight)
    {
        return ((float)Screen.width / Screen.height) / (pWidth / pHeight);
    }

    /// <summary>
    /// The scroll position, 0 at the top and 1 at the bottom, that puts item pIndex of a
    /// one-column list of pCount items, each pItemHeight tall plus the grid's spacing, in the
    /// middle of a view pViewHeight tall.
    /// </summary>
    public static float ScrollViewVerticalOnCenter(GridLayoutGroup pGrid, int pCount, float pViewHeight, float pItemHeight, int pIndex)
    {
        float step = pItemHeight + pGrid.spacing.y;
        float contentHeight = pCount * step - pGrid.spacing.y;
        float itemCenter = pIndex * step + pItemHeight / 2;
        return Mathf.Clamp01((itemCenter - pViewHeight / 2) / (contentHeight - pViewHeight));
    }

    /// <summary>
    /// An index drawn at random, each index as likely as its weight in the list.
    /// </summary>
    public static int RandomMultiItem(this List<int> pWeights)
    {
        int total = 0;
        for (int i = 0; i < pWeights.Count; i++)
        {
            total += pWeights[i];
        }
        int value = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < pWeights.Count; i++)
        {
            if (value < pWeights[i])
            {
                return i;
            }
            value -= pWeights[i];
        }
        return pWeights.Count - 1;
    }

    /// <summary>
    /// A colour from 0-255 red, green and blue.
    /// </summary>
    public static Color ParseToPercentColor(Vector3 pRGB)
    {
        return new Color(pRGB.x / 255f, pRGB.y / 255f, pRGB.z / 255f);
    }

    /// <summary>
    /// The part after the first pChar: "UGUI_Pause" gives "Pause".
    /// </summary>
    public static string getSubStringBeginWithChar(this string pStr, char pChar)
    {
        return pStr.Substring(pStr.IndexOf(pChar) + 1);
    }
}
