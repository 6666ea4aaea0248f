// The shop library (purchase and lottery panels, items, config), the utilities and the three Spine sample scripts.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Spine.Unity;
using Spine.Unity.Examples;
using TallaFen.Tools.Shop;
using TallaFen.Tools.Shop.View;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolTests : GameTest
{
    // The game with a shop prefab that holds items (Unity's part): Red for money, Blue by lottery, Green by a like, a random pick.
    Shop BootShop()
    {
        Main = SceneBuilder.Build();
        GameObject items = new GameObject("Items");
        // The items container is attached to the shop before Wait lets any frame run, so start-up
        // already sees the four children made below.
        GameObject.Find("Shop").GetComponent<Shop>().m_ItemModels = items.AddComponent<ShopItems>();
        Item(items, "Red", ItemUnlockType.Money);
        Item(items, "Blue", ItemUnlockType.Lottery);
        Item(items, "Green", ItemUnlockType.Facebook);
        // Random is the fourth child and gets no unlock type here; the purchase-confirm test later
        // resolves it through GetCurrentItem.
        new GameObject("Random").AddComponent<RandomTridShopItem>().transform.SetParent(items.transform);
        GameObject shot = new GameObject("ShotCamera");
        // The capture camera sits on its own object, and the lottery test relies on it to write
        // the picture at ShopScreenShotUtil.GetPicturePath.
        shot.AddComponent<ShopScreenShotUtil>().captureCamera = shot.AddComponent<Camera>();
        // Two seconds of frames run before Shop.Inst is read, so the returned shop has finished
        // its start-up.
        Wait(2f);
        return Shop.Inst;
    }

    static void Item(GameObject root, string name, ItemUnlockType type)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(root.transform);
        TridShopItem item = go.AddComponent<TridShopItem>();
        item.m_UnlockType = type;
        // The product id is the lower-cased name, so "Red" becomes "red", which matches the
        // "red:..." strings the store callbacks send in the tests below.
        item.m_ItemID_Android = name.ToLower();
    }

    // The store answers a purchase as paid (only these tests may), or the stand-in's unpaid answer stands.
    static void StorePays(bool paid)
    {
        // The override answers every Java call: null for all of them except a paid "purchase",
        // which returns 0 after sending the callback.
        AndroidJavaClass.Override = (method, args) =>
        {
            if (paid && method == "purchase")
            {
                // For args[0] "red" the join gives
                // "red:::::1:::::USD:::::$0.99:::::order:::::sig", the same format sent by hand in
                // the owned-item test. It is sent during the purchase call, so the item is owned
                // before the following Wait ends.
                GameObject.Find("SDKCallBack").SendMessage("purchaseCallBack", string.Join(":::::", args[0], 1, "USD", "$0.99", "order", "sig"));
                return 0;
            }
            return null;
        };
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PurchasePanelBuysMoneyItemOnlyWhenPaid(bool paid)
    {
        Shop shop = BootShop();
        IShopItem red = shop.GetItem("Red");
        // The price answer is colon-separated, and the panel is expected to show its "$0.99" part
        // on the confirm button.
        shop.SendMessage("getProductPriceCallBack", "red:USD:$0.99:1");
        // The override must be in place before the confirm tap, because the tap is what makes the
        // purchase call.
        StorePays(paid);
        shop.ShowPurchaseUI(red);
        Wait(0.1f);
        // The counter shows owned items over a total of 3: "0 / 3" before buying and "1 / 3" after
        // a paid buy.
        Assert.Equal("0 / 3", TextAt("PurchasePanel/m_ItemCountUI"));
        Assert.Equal("$0.99", TextAt("PurchasePanel/m_ConfirmBtnText"));
        Tap("PurchasePanel/m_ConfirmBtn");
        Wait(0.1f);
        Assert.Equal(paid, red.IsActivated);
        Assert.Equal(paid ? "1 / 3" : "0 / 3", TextAt("PurchasePanel/m_ItemCountUI"));
        bool saved;
        // TryGetValue leaves saved false when "Red" is absent, so the unpaid case passes whether
        // the key is missing or stored as false.
        ShopConfigHelper.LoadConfig().TryGetValue("Red", out saved);
        Assert.Equal(paid, saved);
    }

    [Theory]
    [InlineData(40, false)]
    [InlineData(60, true)]
    public void PurchasePanelBuysVirtualMoneyItemWithCherries(int cherries, bool bought)
    {
        Shop shop = BootShop();
        IShopItem blue = shop.GetItem("Blue");
        // The unlock type and price are changed on the live item, so the panel opened next treats
        // Blue as a 50-cherry item.
        blue.UnlockType = ItemUnlockType.VirtualMoney;
        blue.PriceAmount = 50;
        Game.mPlayerData.AddCherryNum(cherries);
        shop.ShowPurchaseUI(blue);
        Wait(0.1f);
        Tap("PurchasePanel/m_ConfirmBtn");
        Wait(0.1f);
        Assert.Equal(bought, blue.IsActivated);
        // Trace: 60 cherries pay 50 and leave 10; 40 is too few, so the balance stays 40 and Blue
        // stays locked.
        Assert.Equal(bought ? cherries - 50 : cherries, Game.mPlayerData.GetCherryNum());
    }

    [Fact]
    public void PurchasePanelConfirmOnOwnedItemSelectsItAndCloses()
    {
        Shop shop = BootShop();
        IShopItem red = shop.GetItem("Red");
        // Red is bought through the SDK callback before the panel opens, so the confirm button
        // acts on an item that is already owned.
        GameObject.Find("SDKCallBack").SendMessage("purchaseCallBack", "red:::::1:::::USD:::::$0.99:::::order:::::sig");
        IShopItem selected = null;
        // The handler is added before the tap, so it captures the item the tap selects.
        shop.itemSelected += item => selected = item;
        shop.ShowPurchaseUI(red);
        Wait(0.1f);
        Tap("PurchasePanel/m_ConfirmBtn");
        Assert.Same(red, selected);
        Assert.Same(red, shop.SelectedItem);
        Assert.False(shop.m_PurchaseUI.Visible);
        // A random pick stands for one of the owned items.
        shop.SelectedItem = shop.GetItem("Random");
        // Red is the only owned item here, so resolving the random pick always gives Red.
        Assert.Same(red, shop.GetCurrentItem);
    }

    [Theory]
    [InlineData(SystemLanguage.English, "I just got a new hero: ")]
    [InlineData(SystemLanguage.ChineseSimplified, "我刚刚得到了新英雄：")]
    public void LotteryUnlocksItemShowsItSharesItAndSelectsIt(SystemLanguage language, string shareText)
    {
        Shop shop = BootShop();
        shop.Language = language;
        LotteryPanel panel = shop.m_LotteryUI;
        shop.ShowLotteryUI();
        // The draw is started by the panel's own (protected) BeginLottery, as a lottery animation would.
        typeof(LotteryPanel).GetMethod("BeginLottery", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, null);
        IShopItem blue = shop.GetItem("Blue");
        Assert.True(blue.IsActivated);
        // The panel needs just over two seconds before it shows the drawn item's name and the
        // new-item label.
        Wait(2.1f);
        Assert.Equal(blue.DisplayName, panel.m_ItemName.text);
        Assert.True(panel.m_NewItemLabel.gameObject.activeSelf);
        List<string> calls = new List<string>();
        // From here every Java call is recorded as "method|arg|arg..." and answered with null.
        AndroidJavaClass.Override = (method, args) => { calls.Add(method + "|" + string.Join("|", args)); return null; };
        panel.ShareBtn_OnClick();
        // Expected prefix: the localized share text joined to the display name, then the picture
        // path. StartsWith lets any further arguments follow.
        string share = "shareApp|" + shareText + blue.DisplayName + "|" + ShopScreenShotUtil.GetPicturePath() + "|";
        Assert.Contains(calls, c => c.StartsWith(share));
        Assert.True(File.Exists(ShopScreenShotUtil.GetPicturePath()));
        panel.ConfirmBtn_OnClick();
        Assert.Same(blue, shop.SelectedItem);
        Assert.False(panel.Visible);
        // The dictionary indexer throws when the key is absent, so this line also checks that Blue
        // was saved.
        Assert.True(ShopConfigHelper.LoadConfig()["Blue"]);
    }

    [Fact]
    public void RandomNumberTimerRollsDigitsUpToItsFinalNumber()
    {
        clTimerRandomNum timer = new clTimerRandomNum(1f, 3, 5);
        // It starts 5 below 3 (wrapping to 8) and rolls through 0, 1, 2.
        Assert.Equal(0, timer.run(0.5f));
        // run takes a time step and adds it up, so this call reaches 0.9 s of the 1 s total, and
        // the next one reaches exactly 1 s.
        Assert.Equal(2, timer.run(0.4f));
        Assert.Equal(3, timer.run(0.1f));
        Assert.True(timer.mbIsFinished);
    }

    [Fact]
    public void BezierTimerFollowsItsCurveBothWays()
    {
        Vector3 begin = new Vector3(0, 0, 0), p1 = new Vector3(0, 1, 0), p2 = new Vector3(1, 1, 0), end = new Vector3(1, 0, 0);
        // Cubic Bezier at t = 0.25 with end (2,0,0): x = 3·0.75·0.0625·1 + 0.015625·2 = 0.171875,
        // and y = 3·0.5625·0.25 + 3·0.75·0.0625 = 0.5625.
        clTimerBezierCurve forward = new clTimerBezierCurve(1f, begin, p1, p2, new Vector3(2, 0, 0));
        clTimerBezierCurve backward = new clTimerBezierCurve(1f, begin, p1, p2, end);
        Vector3 mid = forward.run(0.25f);
        Assert.Equal(0.171875f, mid.x, 4);
        Assert.Equal(0.5625f, mid.y, 4);
        Assert.Equal(new Vector3(2, 0, 0), forward.run(1f));
        Assert.Equal(1f, forward.GetRate());
        // runReverse walks from the end, so 0.25 s samples t = 0.75, where y = 3·0.0625·0.75 +
        // 3·0.25·0.5625 = 0.5625, the same height by symmetry.
        Assert.Equal(0.5625f, backward.runReverse(0.25f).y, 4);
        Assert.Equal(begin, backward.runReverse(1f));
    }

    // A fall from 10 at -10/s² lands at 1 s with speed -10; what follows depends on the bounce kind.
    [Theory]
    [InlineData(clTimerGravity.TE_TYPE.eNoneBounce, -10f, true)]
    [InlineData(clTimerGravity.TE_TYPE.eBounceWithoutWaste, 10f, false)]
    [InlineData(clTimerGravity.TE_TYPE.eBounceWithFixedWaste, 6f, false)]
    [InlineData(clTimerGravity.TE_TYPE.eBounceWithRateWaste, 6f, false)]
    public void GravityTimerLandsAndBouncesByKind(clTimerGravity.TE_TYPE kind, float speedAfter, bool finished)
    {
        // Landing speed is -10. Without waste it flips to 10; fixed waste 4 gives 10 − 4 = 6; rate
        // waste 0.4 gives 10·(1 − 0.4) = 6; with no bounce it stays -10 and the timer is finished.
        clTimerGravity timer = new clTimerGravity(10f, 0f, 0f, -10f, kind == clTimerGravity.TE_TYPE.eBounceWithRateWaste ? 0.4f : 4f, 1f, kind);
        Assert.Equal(0f, timer.run(1f));
        Assert.Equal(speedAfter, timer.mfCurSpeed, 4);
        Assert.Equal(finished, timer.isHaveFinished());
    }

    [Fact]
    public void GravityTimerStopsBouncingBelowMinimumSpeed()
    {
        // A fixed waste of 9.5 leaves 10 − 9.5 = 0.5, under the sixth argument 1, which the test
        // name treats as the minimum speed.
        clTimerGravity timer = new clTimerGravity(10f, 0f, 0f, -10f, 9.5f, 1f, clTimerGravity.TE_TYPE.eBounceWithFixedWaste);
        timer.run(1f);
        Assert.True(timer.isHaveFinished());
        // Once finished, the timer stays on the ground and returns 0 for further time.
        Assert.Equal(0f, timer.run(1f));
    }

    [Fact]
    public void TextFileWriterWritesLinesThatReaderReadsBack()
    {
        string file = Path.Combine(DataPath, "notes.txt");
        // The writer takes a path below Application.dataPath; the reader opens the path as given.
        io.CTextFileWriter writer = io.CTextFileWriter.createFromFile(Path.GetRelativePath(Application.dataPath, file), false);
        Assert.Equal(Path.GetFullPath(file), Path.GetFullPath(writer.PathFileName));
        // appendText adds no line break, while writeText formats its arguments and ends the line,
        // so together they make the first line "level 3: ok".
        writer.appendText("level ");
        writer.writeText("{0}: {1}", 3, "ok");
        writer.writeText("end");
        writer.close();
        io.CTextFileReader reader = io.CTextFileReader.createFromFile(file);
        string line;
        Assert.True(reader.readText(out line));
        Assert.Equal("level 3: ok", line);
        // seekToBegin rewinds to the first line after a partial read.
        reader.seekToBegin();
        Assert.True(reader.readText(out line));
        Assert.Equal("level 3: ok", line);
        Assert.True(reader.readText(out line));
        Assert.Equal("end", line);
        // isEof is true right after the last line is read, and a further readText returns false.
        Assert.True(reader.isEof());
        Assert.False(reader.readText(out line));
        // Rewinding still works after the end of the file was reached.
        reader.seekToBegin();
        Assert.True(reader.readText(out line));
        Assert.Equal("level 3: ok", line);
    }

    [Fact]
    public void DesEncryptsToTextThatDecryptsBack()
    {
        string secret = Cryptography.DES.DESEncrypt("1234567");
        Assert.NotEqual("1234567", secret);
        // The same input always gives the same text, and a change of one character gives a
        // different text.
        Assert.Equal(secret, Cryptography.DES.DESEncrypt("1234567"));
        Assert.NotEqual(secret, Cryptography.DES.DESEncrypt("1234568"));
        Assert.Equal("1234567", Cryptography.DES.DESDecrypt(secret));
    }

    // Three frames over 0.3 s: the host shows each frame's sprite; a one-shot motion ends on its last frame once, a loop starts over.
    [Theory]
    [InlineData(false, false, "c")]
    [InlineData(false, true, "a")]
    [InlineData(true, false, "c")]
    public void SpriteAnimationAgentShowsFramesInTime(bool spriteRenderer, bool loop, string after)
    {
        int finished = 0;
        GameObject go = new GameObject("anim");
        go.AddComponent<RectTransform>();
        Image image = go.AddComponent<Image>();
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        ImageAnimationAgent imageAgent = new ImageAnimationAgent(image);
        SRAnimationAgent srAgent = new SRAnimationAgent(sr);
        // Both agents are built on one object, but only the one picked by the test's
        // spriteRenderer flag is driven.
        System.Action<float> run = spriteRenderer ? (System.Action<float>)srAgent.Run : imageAgent.Run;
        System.Func<string> shown = () => spriteRenderer ? sr.sprite.name : image.sprite.name;
        SpriteAnimation animation = spriteRenderer ? srAgent.m_Animation : imageAgent.m_Animation;
        // Three frames over 0.3 s make 0.1 s per frame. Elapsed time 0.05 shows "a" and 0.15 shows
        // "b". At 0.35 a one-shot motion holds "c", while a loop wraps to 0.05 and shows "a". By
        // 0.45 the one-shot callback has run exactly once and the loop's not at all.
        animation.AddMotion("boom", new[] { "a", "b", "c" }, 0.3f, loop, () => finished++);
        animation.ChangeMotion("boom");
        run(0.05f);
        Assert.Equal("a", shown());
        run(0.1f);
        Assert.Equal("b", shown());
        run(0.2f);
        Assert.Equal(after, shown());
        run(0.1f);
        Assert.Equal(loop ? 0 : 1, finished);
    }

    // 20 items two to a line in cells of 100: a grid 1000 high in a parent 500 high gets its bottom at -500, else stays (-50).
    [Theory]
    [InlineData(500f, -500f)]
    [InlineData(1200f, -50f)]
    public void FixedGridRangeShiftsGridByItsOverflow(float parentHeight, float offsetY)
    {
        GameObject parent = new GameObject("mask");
        parent.AddComponent<RectTransform>().sizeDelta = new Vector2(200f, parentHeight);
        GameObject gridObj = new GameObject("grid");
        gridObj.AddComponent<RectTransform>();
        gridObj.transform.SetParent(parent.transform);
        // No cell size is set, so GridLayoutGroup's default of 100 by 100 gives the cells of 100
        // in the comment above.
        GridLayoutGroup grid = gridObj.AddComponent<GridLayoutGroup>();
        UGUICtrl.FixedGridRange(grid, 2, 20);
        Assert.Equal(offsetY, gridObj.GetComponent<RectTransform>().offsetMin.y, 3);
    }

    [Theory]
    [InlineData(0, 1f)]
    [InlineData(9, 0.625f)]
    [InlineData(19, 0f)]
    public void ScrollViewRateBringsItemIntoView(int seeIndex, float rate)
    {
        GridLayoutGroup grid = new GameObject("grid").AddComponent<GridLayoutGroup>();
        // 20 lines of 100 seen through a mask of 400.
        Assert.Equal(rate, UGUICtrl.GetScrollViewRate(grid, 1, 20, seeIndex, 400f), 3);
    }

    [Fact]
    public void VerticalGridShowsOnlyRowsNearTheView()
    {
        GameObject view = new GameObject("sv");
        ScrollRect sr = view.AddComponent<ScrollRect>();
        GameObject gridObj = new GameObject("grid");
        gridObj.transform.SetParent(view.transform);
        GridLayoutGroup grid = gridObj.AddComponent<GridLayoutGroup>();
        // The loop makes 11 children, indexes 0 to 10, and the checks below use indexes 1 to 10.
        for (int i = 0; i <= 10; i++)
        {
            new GameObject("item" + i).transform.SetParent(gridObj.transform);
        }
        // Items 1-10 one to a row of 100, a view of 200, one spare row around it.
        UGUICtrl_GridVertical vertical = new UGUICtrl_GridVertical(grid, 10, 1, 200f, 1);
        sr.verticalNormalizedPosition = 1f;
        // Starting with the view at the top shows only the rows at and near the top and hides the
        // rows further down.
        vertical.StartMaskNoViewSubItem();
        System.Func<int, bool> shown = i => gridObj.transform.GetChild(i).gameObject.activeSelf;
        Assert.True(shown(1) && shown(3) && shown(4));
        Assert.False(shown(5) || shown(10));
        sr.verticalNormalizedPosition = 0f;
        for (int i = 0; i < 3; i++)
        {
            // Several updates are run to move the shown rows down to the bottom of the view.
            vertical.MaskNoBiewSubItemUpdate();
        }
        // The layout group stays disabled while hiding is active and is enabled again by
        // EndMaskNoViewSubItem.
        Assert.False(grid.enabled);
        Assert.True(shown(8) && shown(10));
        Assert.False(shown(7) || shown(1));
        vertical.EndMaskNoViewSubItem();
        Assert.True(grid.enabled);
    }

    [Theory]
    [InlineData(1, "90/100", "hit", 0.9f)]
    [InlineData(10, "0/100", "death", 0f)]
    public void AttackSpineboyLosesHealthPerSpacePress(int presses, string text, string animation, float fill)
    {
        GameObject go = new GameObject("attack");
        AttackSpineboy attack = go.AddComponent<AttackSpineboy>();
        attack.spineboy = new GameObject("spineboy").AddComponent<SkeletonAnimation>();
        attack.gauge = new GameObject("gauge").AddComponent<SpineGauge>();
        attack.healthText = new GameObject("health").AddComponent<Text>();
        // Each press goes down on one frame and up on the next, so every loop step counts as one
        // new space press. One press takes 10 health (90/100, fill 0.9, "hit"), and ten presses
        // reach 0 and "death".
        for (int i = 0; i < presses; i++)
        {
            Input.SetKey(KeyCode.Space, true);
            EngineLoop.Frame();
            Input.SetKey(KeyCode.Space, false);
            EngineLoop.Frame();
        }
        Assert.Equal(text, attack.healthText.text);
        Assert.Equal(animation, attack.spineboy.state.GetCurrent(0).Animation.Name);
        Assert.Equal(fill, attack.gauge.fillPercent, 4);
    }

    [Fact]
    public void SpineboyInputDrivesTheModel()
    {
        GameObject go = new GameObject("spineboy");
        SpineboyBeginnerModel model = go.AddComponent<SpineboyBeginnerModel>();
        // The input component drives the model it is given, which here sits on the same object.
        go.AddComponent<SpineboyBeginnerInput>().model = model;
        int shots = 0;
        model.ShootEvent += () => shots++;
        // Holding left gives running while facing left, and holding Fire1 shoots once on the first
        // frame and again while it stays held.
        Input.SetAxis("Horizontal", -1f);
        Input.SetButton("Fire1", true);
        EngineLoop.Frame();
        Assert.Equal(SpineBeginnerBodyState.Running, model.state);
        Assert.True(model.facingLeft);
        Assert.Equal(1, shots);
        Wait(0.5f);
        Assert.True(shots > 1);
        Input.SetButton("Jump", true);
        EngineLoop.Frame();
        Assert.Equal(SpineBeginnerBodyState.Jumping, model.state);
    }

    [Fact]
    public void ConstrainedCameraEasesTowardTheClampedTarget()
    {
        GameObject cam = new GameObject("camera");
        ConstrainedCamera follow = cam.AddComponent<ConstrainedCamera>();
        follow.target = new GameObject("target").transform;
        follow.target.position = new Vector3(50f, 30f, 0f);
        // The y offset of 1 turns target y 30 into 31, which is clamped to 10, and z -10 lies
        // within min and max.
        follow.offset = new Vector3(0f, 1f, -10f);
        follow.min = new Vector3(-20f, 0f, -10f);
        follow.max = new Vector3(20f, 10f, -10f);
        EngineLoop.Frame(0.02f);
        // 5 x 0.02 = 10% of the way to (50, 31, -10) clamped to (20, 10, -10).
        Assert.Equal(2f, cam.transform.position.x, 3);
        Assert.Equal(1f, cam.transform.position.y, 3);
        // After five seconds of easing, the camera has settled within 0.01 of the clamped target.
        Wait(5f);
        Assert.Equal(20f, cam.transform.position.x, 2);
        Assert.Equal(10f, cam.transform.position.y, 2);
    }
}
