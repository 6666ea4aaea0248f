// Unity's part of the start: builds the scene objects that the game finds by name or has wired in its inspector.
using TallaFen.Tools.Shop;
using TallaFen.Tools.Shop.View;
using UnityEngine;

public static class SceneBuilder
{
    public static GameMain Build()
    {
        GameObject cameraObj = new GameObject("Main Camera");
        cameraObj.tag = "MainCamera";
        cameraObj.AddComponent<Camera>();

        GameObject canvas = new GameObject("Canvas");
        new GameObject("UI").transform.SetParent(canvas.transform);
        new GameObject("TipsRoot").transform.SetParent(canvas.transform);

        new GameObject("Scene");

        new GameObject("SDKCallBack").AddComponent<SDKCallBack>();

        GameObject shopObj = new GameObject("Shop");
        shopObj.AddComponent<AudioSource>();
        Shop shop = shopObj.AddComponent<Shop>();
        shop.m_NoadsID_Android = "noads";
        shop.m_PurchaseUI = Panel<PurchasePanel>(shopObj, "PurchasePanel");
        shop.m_LotteryUI = Panel<LotteryPanel>(shopObj, "LotteryPanel");

        GameObject gameMainObj = new GameObject("GameMain");
        GameMain gameMain = gameMainObj.AddComponent<GameMain>();
        gameMain.AudioInput = gameMainObj.AddComponent<AudioSource>();

        gameMain.HeroRoot = new GameObject("HeroRoot");
        gameMain.HeroRoot.transform.SetParent(gameMainObj.transform);
        gameMain.HeroObj = new GameObject("hero");
        gameMain.HeroObj.layer = LayerMask.NameToLayer("hero");
        gameMain.HeroObj.transform.SetParent(gameMain.HeroRoot.transform);
        gameMain.mHeroSk = gameMain.HeroObj.AddComponent<Spine.Unity.SkeletonAnimation>();
        gameMain.HeroObj.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        gameMain.HeroObj.AddComponent<MeshRenderer>();

        GameObject bg = new GameObject("bg");
        bg.transform.SetParent(gameMainObj.transform);
        gameMain.mBgSk = bg.AddComponent<Spine.Unity.SkeletonAnimation>();
        return gameMain;
    }

    // The shop's panels are prefab instances whose art is not in the project: their copies come from Resources
    // as blank placeholders that grow the children the panel scripts ask for.
    static T Panel<T>(GameObject shopObj, string name) where T : Component
    {
        GameObject panel = Object.Instantiate(Resources.Load<GameObject>("Shop/" + name));
        panel.name = name;
        panel.transform.SetParent(shopObj.transform);
        panel.SetActive(false);
        return panel.GetComponent<T>();
    }
}
