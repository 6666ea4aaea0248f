/*
 * A shop item attached to a GameObject. It holds the price data written by the shop's price
 * callback, uses the object's name as its key, and raises ItemActivated whenever its activation
 * changes, which the shop uses to restore shaders and notify listeners. Subclasses can change how
 * activation is read and stored through the two virtual hooks.
 */
using System;
using UnityEngine;
using TallaFen.Tools.Shop;

public class TridShopItem : MonoBehaviour, IShopItem
{
    #region ---------------------Register classes, delegates, events------------
    public event Action<IShopItem> ItemActivated;

    public void PlayAudio()
    {
        Shop.Inst.PlayAudio(m_Audio);
    }
    #endregion

    #region ---------------------Instance variables-------------------------------
    private bool mIsActivated;

    private Quaternion mBaseRotation;

    /// <summary>
    /// Reads and writes go through the virtual hooks, so subclasses can change how activation is
    /// stored while the event still fires from OnSetIsActivated.
    /// </summary>
    public bool IsActivated
    {
        get { return OnGetIsActivated(); }
        set { OnSetIsActivated(value); }
    }

    // Status
    [HideInInspector]
    public float m_Width = 20f;    // used for keep items stable

    public float Width { get { return m_Width; } }

    public string m_ItemID_Android;
    public string m_ItemID_IOS;
    public string Price
    {
        get;
        set;
    }
    /// <summary>
    /// Returns the Android field, so shop lookups and SDK callbacks match on it.
    /// </summary>
    public string ID
    {
        get { return m_ItemID_Android; }
    }

    private string mName;
    /// <summary>
    /// Caches the GameObject name on first read, so renaming the object later does not change the
    /// key used by saved config and localization.
    /// </summary>
    public string Name
    {
        get
        {
            if (string.IsNullOrEmpty(mName))
            {
                mName = this.gameObject.name;
            }
            return mName;
        }
    }
    public string DisplayName
    {
        get;
        set;
    }

    public string m_Description = string.Empty;

    public string Description
    {
        get { return m_Description; }
        set { m_Description = value; }
    }

    public ItemUnlockType m_UnlockType = ItemUnlockType.Money;
    public ItemUnlockType UnlockType
    {
        get { return m_UnlockType; }
        set { m_UnlockType = value; }
    }

    public Transform Trans
    {
        get { return gameObject.transform; }
    }

    private string mPriceUnit = string.Empty;
    public string PriceUnit
    {
        get
        {
            return mPriceUnit;
        }
        set
        {
            mPriceUnit = value;
        }
    }

    private float mPriceAmount = 0f;
    public float PriceAmount
    {
        get
        {
            return mPriceAmount;
        }
        set
        {
            mPriceAmount = value;
        }
    }

    #endregion

    #region ---------------------Unity event handling------------------

    #endregion

    #region ---------------------API message--------------------------

    /// <summary>
    /// Records the current rotation so that StopIdleAnimation can put it back.
    /// </summary>
    public void StartIdleAnimation()
    {
        mBaseRotation = Trans.rotation;
    }

    public void StopIdleAnimation()
    {
        Trans.rotation = mBaseRotation;
    }
    #endregion

    #region ---------------------Handling internal messages-----------------------

    protected virtual bool OnGetIsActivated()
    {
        return mIsActivated;
    }

    /// <summary>
    /// Raises ItemActivated only on a real change, so setting the same value twice fires nothing.
    /// </summary>
    protected virtual void OnSetIsActivated(bool pIsActivated)
    {
        if (mIsActivated != pIsActivated)
        {
            mIsActivated = pIsActivated;

            // fire event
            if (ItemActivated != null)
                ItemActivated(this);
        }
    }
    #endregion

    #region ---------------------Private members-------------------------
    #endregion

    #region Inpector values
    public AudioClip m_Audio;
    #endregion 
}
