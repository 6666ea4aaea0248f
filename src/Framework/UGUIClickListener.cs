using System;
using UnityEngine;
using UnityEngine.EventSystems;

/*
 * Added by Extension.AttachUGUIOnClick: a pointer click on its object calls the attached action
 * with that object.
 */
public class UGUIClickListener : MonoBehaviour, IPointerClickHandler
{
    public Action<GameObject> m_OnClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        m_OnClick(gameObject);
    }
}
