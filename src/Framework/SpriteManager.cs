using System.Collections.Generic;
using UnityEngine;

/*
 * Sprites by name, loaded from Resources under Sprite/ and kept once loaded. LoadSprite loads
 * ahead of use; GetSpriteByName loads a name it does not hold yet.
 */
public class SpriteManager : BaseManager<SpriteManager>
{
    private const string mSpritePath = "Sprite/";

    private Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();

    public void LoadSprite(string[] pNames)
    {
        for (int i = 0; i < pNames.Length; i++)
        {
            GetSpriteByName(pNames[i]);
        }
    }

    public Sprite GetSpriteByName(string pName)
    {
        Sprite sprite;
        if (!m_Sprites.TryGetValue(pName, out sprite))
        {
            sprite = ResourcesLoader.loadResource<Sprite>(mSpritePath + pName);
            m_Sprites.Add(pName, sprite);
        }
        return sprite;
    }
}
