/*
 * Stands for a random pick in the shop: an IShopItem whose answers are mostly fixed (always
 * activated, zero width, empty price, a constant ID and the RandomItem unlock type) and whose
 * setters ignore their value, except Description and DisplayName. Name and description come from
 * inspector-editable fields. Audio goes through the shared Shop instance. StartIdleAnimation
 * records the transform's rotation and StopIdleAnimation puts it back, while RotateSelf turns the
 * object a little around Y on each call.
 */
using UnityEngine;
using System;
using TallaFen.Tools.Shop;

public class RandomTridShopItem : MonoBehaviour, IShopItem
{
    const string NAME        = "Random";
    const string DESCRIPTION = "Random Item";
    const string ITEM_ID     = "RandomItemID";
    
    public string m_ItemName = NAME;
    public string m_ItemDescription = DESCRIPTION;
    public AudioClip m_Audio;
    public float m_RotateSpeed = 20f;

    Quaternion mBaseRotation;

    public event Action<IShopItem> ItemActivated;

    public void PlayAudio()
    {
        // Playback goes through the shared Shop singleton, so a Shop instance must exist before
        // this is called.
        Shop.Inst.PlayAudio( m_Audio );
    }

    #region IShopItem implementations

    public bool IsActivated
    {
        get
        {
            return true;
        }
        // The assigned value is dropped, so IsActivated stays true whatever a caller sets.
        set   { }
    }

    public float Width
    {
        get
        {
            return 0f;
        }
    }

    public string Price
    {
        get
        {
            return string.Empty;
        }
        set
        {
            /*Do Nothing*/
        }
    }

    public string ID
    {
        get
        {
            return ITEM_ID;
        }
    }

    public string Name
    {
        get
        {
            return m_ItemName;
        }
    }

    public string DisplayName
    {
	    get;
	    set;
    }

    public string Description
    {
        get
        {
            return m_ItemDescription;
        }
        set
        {
            m_ItemDescription = value;
        }
    }

    public ItemUnlockType UnlockType
    {
        get
        {
            return ItemUnlockType.RandomItem;
        }
        set
        {
            /*Do Nothing*/
        }
    }

    public Transform Trans
    {
        get
        {
            return this.gameObject.transform;
        }
    }

    public float PriceAmount
    {
      get
      {
        return 0;
      }
      set {
        /*Do Nothing*/
      }
    }

    public string PriceUnit
    {
      get
      {
        return string.Empty;
      }
      set {
        /*Do Nothing*/
      }
    }

    #endregion


    #region Item Animatuion
    public void StartIdleAnimation()
    {
        // Calling StopIdleAnimation without this first assigns a rotation that was never recorded.
        mBaseRotation = Trans.rotation;
    }

    public void StopIdleAnimation()
    {
        Trans.rotation = mBaseRotation;
    }

    // for idle animation
    void RotateSelf()
    {
        Vector3 rot = Trans.rotation.eulerAngles;
        // With m_RotateSpeed 20 at 60 frames per second, deltaTime is about 0.0167, so each call
        // adds about 0.33 degrees, or 20 degrees per second.
        rot.y += Time.deltaTime * m_RotateSpeed;
        Trans.rotation = Quaternion.Euler(rot);
    }
    #endregion
}
