/*
 * Drives a UI Image from a SpriteAnimation. Run advances the animation, and only when the frame
 * name changes does it fetch that sprite by name from the SpriteManager singleton and resize the
 * Image to it. Motions must be added and one selected with ChangeMotion before Run shows anything,
 * and an Image must be bound first.
 */
using UnityEngine;
using UnityEngine.UI;
public class ImageAnimationAgent
{
    public Image m_Host;
    public SpriteAnimation m_Animation;
    string m_CurSpriteName = string.Empty;
    public ImageAnimationAgent(Image pHost = null)
    {
        m_Host = pHost;
        m_Animation = new SpriteAnimation();
    }
    public void BindImage(Image pHost)
    {
        m_Host = pHost;
    }
    public void Run(float pDeltaTime)
    {
        string spriteName = m_Animation.Run(pDeltaTime);
        if (null == spriteName)
        {
            return;
        }
        if (m_CurSpriteName == spriteName)
        {
            return;
        }
        m_CurSpriteName = spriteName;
        m_Host.sprite = Single<SpriteManager>.m_Instance.GetSpriteByName(m_CurSpriteName);
        m_Host.SetNativeSize();
    }
    public void ChangeMotion(string pName)
    {
        m_Animation.ChangeMotion(pName);
    }
    public void AddMotion(string pMotionName, string[] pFrame, float pTime, bool pIsLoop,System.Action pCallBack = null)
    {
        m_Animation.AddMotion(pMotionName, pFrame, pTime, pIsLoop, pCallBack);
    }




}
