/*
 * Drives the main game screen through the Play helpers. Each test starts a new save directory and
 * restarts the game on that same directory to check what was saved, then reads results from scene
 * object paths and GameManager state. Offline earnings are checked against offlineGoldPerPeriod
 * multiplied by the number of periods each test expects. The map and tip tests first call
 * pastIntro to click through the opening guide.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MainScreenTests
{
    /// <summary>
    /// Computes the expected offline gold for one period. For each building in GameManager's list
    /// it adds build_cost / 1000 times build_level, so a cost of 2000 at level 3 adds 6. It reads
    /// the current GameManager, so call it after the restarted game has loaded its buildings.
    /// </summary>
    static float offlineGoldPerPeriod()
    {
        float gold = 0;
        foreach (G_BuildVo b in GameManager.Instance().buildAry)
        {
            gold += b.buildingVo.build_cost / 1000.0f * b.levelVo.build_level;
        }
        return gold;
    }

    [Fact]
    public void newGameOpensAtLevelOneWithItsStaffSavedAndTheIntroLeadsToTheGuide()
    {
        string dir = Play.newDir();
        Play.start(dir);
        GameManager gm = GameManager.Instance();
        Assert.Equal("1", Play.text("GameView/topCanvas/top/lvCtn/Image/txt_lv"));
        Assert.Equal("0", Play.text("GameView/topCanvas/top/img_gold/Text"));
        // A new game saves the staff that the config lists for level 1, and the level 1 list must
        // not be empty.
        Assert.Equal(gm.configManager.getUseStaffAry(1).Count, gm.staffAry.Count);
        Assert.True(gm.staffAry.Count > 0);
        // The file at GAMEJM_PATH must already exist after the first start, so a new game writes
        // its save right away.
        Assert.True(File.Exists(gm.GAMEJM_PATH));
        Assert.True(gm.getBuildVo(9) != null);
        Assert.Contains("img_suo", Engine.Show("GameView/mainCtn/buildCtn/Build3"));
        Assert.Contains("img_kong", Engine.Show("GameView/mainCtn/buildCtn/Build1"));

        // Three clicks on btn_yd step through the intro, with a one-second tick after each click;
        // the intro image then hides and the guide dialogue opens.
        for (int i = 0; i < 3; i++)
        {
            Play.click("GameView/btn_yd");
            Engine.Tick(1);
        }
        Assert.False(Engine.Find("GameView/img_yd").activeSelf);
        Assert.True(TaskTool.duihuaDialog.isShow);

        // Restarting on the same directory must load the saved staff rather than add more, so the
        // count still matches the level 1 config.
        Play.start(dir);
        Assert.Equal(gm.configManager.getUseStaffAry(1).Count, GameManager.Instance().staffAry.Count);
    }

    [Fact]
    public void savedGameIsReadBackAndTimeAwayPaysOfflineGold()
    {
        string dir = Play.newDir();
        Play.start(dir);
        GameManager gm = GameManager.Instance();
        // Saves known gold and diamond values, then writes a timestamp 1000 seconds in the past so
        // the next start sees time spent away.
        gm.parkVo.setGold(500);
        gm.parkVo.zuan = 30;
        gm.localManager.saveParkData(gm.parkVo);
        File.WriteAllText(gm.GAMETIME_Path, (GameTool.GetTimeStamp() - 1000).ToString());

        Play.start(dir);
        gm = GameManager.Instance();
        // The test expects a 1000-second gap to pay 3 periods; the int cast drops fractional gold,
        // the same way the payout is read back.
        int paid = (int)(3 * offlineGoldPerPeriod());
        Assert.True(paid > 0);
        Assert.Equal(500 + paid, gm.parkVo.getGold());
        Assert.Equal(30, gm.parkVo.zuan);
        Assert.Equal("+" + paid, Play.text("GameView/lixianDialog/txt_gold"));

        // A third start with no new gap must not open the offline dialog or pay again.
        Play.start(dir);
        Assert.False(Engine.Find("GameView/lixianDialog").activeSelf);
        Assert.Equal(500 + paid, GameManager.Instance().parkVo.getGold());
    }

    [Fact]
    public void offlineGoldIsPaidOnceWhileTheGuideDialogueIsOpen()
    {
        Play.start(Play.newDir());
        for (int i = 0; i < 3; i++)
        {
            Play.click("GameView/btn_yd");
        }
        Assert.True(TaskTool.duihuaDialog.isShow);
        GameManager gm = GameManager.Instance();
        // Moves heartTime back 1000 seconds in the running game, so a pause and resume sees the
        // gap without a restart.
        gm.localManager.heartTime -= 1000;
        int paid = (int)(3 * offlineGoldPerPeriod());
        // Two pause/resume cycles must leave exactly one payment, even while the guide dialogue is
        // open.
        for (int i = 0; i < 2; i++)
        {
            Engine.Pause(true);
            Engine.Pause(false);
            Assert.Equal(paid, gm.parkVo.getGold());
        }
    }

    [Fact]
    public void offlinePeriodsAreCappedAt96()
    {
        string dir = Play.newDir();
        Play.start(dir);
        // A gap of 1000000 seconds is far past the cap, so the payout must equal exactly 96
        // periods.
        File.WriteAllText(GameManager.Instance().GAMETIME_Path, (GameTool.GetTimeStamp() - 1000000).ToString());
        Play.start(dir);
        Assert.Equal((int)(96 * offlineGoldPerPeriod()), GameManager.Instance().parkVo.getGold());
    }

    [Fact]
    public void musicAndSoundTogglesAreSavedAndFollowed()
    {
        string dir = Play.newDir();
        Play.start(dir);
        Play.click("GameView/btn_set");
        SetDialog set = Play.find("GameView/setDialog").GetComponent<SetDialog>();
        // Turning both toggles off stops sound playback at once; after the restart both flags read
        // back as 0 and sound stays off.
        set.onYinyueToggle();
        set.onYinxiaoToggle();
        Assert.False(AudioMgr.instance.isPlaySound);

        Play.start(dir);
        Assert.Equal(0, GameManager.Instance().parkVo.yinyue);
        Assert.Equal(0, GameManager.Instance().parkVo.yinxiao);
        Assert.False(AudioMgr.instance.isPlaySound);
    }

    [Fact]
    public void escapeAsksBeforeQuitting()
    {
        Play.start(Play.newDir());
        // Escape plus one frame only opens the confirm dialog; quitting is requested only after
        // its ok button is clicked.
        Engine.Key(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("是否退出游戏", Play.text("GameView/tishiDialog/txt_desc"));
        Assert.False(Engine.quitRequested);
        Play.click("GameView/tishiDialog/btn_ok");
        Assert.True(Engine.quitRequested);
    }

    /// <summary>
    /// Starts a new game, clicks through the three intro steps and hides the guide dialogue. It
    /// then returns the map container's transform for the input tests.
    /// </summary>
    static Transform pastIntro()
    {
        Play.start(Play.newDir());
        for (int i = 0; i < 3; i++)
        {
            Play.click("GameView/btn_yd");
        }
        TaskTool.duihuaDialog.hide();
        return Play.find("GameView/mainCtn").transform;
    }

    [Fact]
    public void pressMoveAndReleaseDragsTheMapWithinItsBounds()
    {
        Transform map = pastIntro();
        GameObject ground = Play.find("GameView/mainCtn");
        Vector3 before = map.position;
        // Dragging from (300,500) to (700,300) must move the map right and down, and the new x
        // must be saved as entry 1 of moveScaleAry.
        Engine.SetMouse(300, 500);
        Engine.PointerDown(ground);
        Engine.SetMouse(700, 300);
        Engine.Frame();
        Assert.True(map.position.x > before.x);
        Assert.True(map.position.y < before.y);
        Assert.Equal(map.position.x.ToString(), GameManager.Instance().parkVo.moveScaleAry[1]);

        // A very large drag must stop at the bounds, which the test derives from the camera's
        // orthographic size and the screen aspect ratio.
        Engine.SetMouse(100000, 100000);
        Engine.Frame();
        Assert.Equal(-Camera.main.orthographicSize * Screen.width / Screen.height, map.position.x, 3);
        Assert.Equal(-Camera.main.orthographicSize, map.position.y, 3);

        // After release, moving the mouse and ticking must leave the map where it was.
        Engine.Release(ground);
        Vector3 released = map.position;
        Engine.SetMouse(0, 0);
        Engine.Tick(0.2f);
        Assert.Equal(released, map.position);
    }

    [Fact]
    public void pinchShrinksAndSpreadGrowsTheMapWithinItsScales()
    {
        Transform map = pastIntro();
        // Touches 900 apart that close to 100 apart shrink the map to the 0.375 floor.
        Engine.SetTouches(100, 900, 1000, 900);
        Engine.Frame();
        Engine.SetTouches(500, 900, 600, 900);
        Engine.Frame();
        Assert.Equal(0.375f, map.localScale.x, 3);

        // Lifting all touches ends the gesture, so the next pair starts a new pinch; spreading
        // from 100 to 1080 apart grows the map only up to 0.5.
        Engine.SetTouches();
        Engine.Frame();
        Engine.SetTouches(500, 900, 600, 900);
        Engine.Frame();
        Engine.SetTouches(0, 900, 1080, 900);
        Engine.Frame();
        Assert.Equal(0.5f, map.localScale.x, 3);
    }

    [Fact]
    public void aTapAnywhereClosesAnOpenTip()
    {
        pastIntro();
        string loot = "GameView/sceneUI/ShopView(Clone)/diaoluoCtn/Image/dlListCtn/btn_add";
        Play.click("GameView/mainCtn/buildCtn/Build9");
        Play.click("GameView/sceneUI/ShopView(Clone)/btn_diao");
        // Holding the loot button for 0.6 seconds shows its tip; clicking another button must then
        // empty the tips object.
        Engine.PointerDown(Play.find(loot));
        Engine.Tick(0.6f);
        Engine.PointerUp(Play.find(loot));
        Assert.Contains("增加声望", Engine.Show("GameView/tips"));
        Play.click("GameView/sceneUI/ShopView(Clone)/btn_base");
        Assert.Equal("", Engine.Show("GameView/tips"));
    }

    [Fact]
    public void staminaIsRegainedWhileAwayUpToItsMaximum()
    {
        // Uses reset without start, so LocalManager is tested alone without a game view.
        Play.reset(Play.newDir());
        LocalManager lm = new LocalManager();
        ParkVo park = new ParkVo();
        park.tl_num = 1;
        // Saved with 1 stamina and a timestamp 2 intervals plus 5 seconds ago. Reading back adds 2
        // to reach 3, and moves tl_time forward by exactly 2 intervals, which keeps the 5 spare
        // seconds toward the next point.
        park.tl_time = GameTool.GetTimeStamp() - 2 * GameManager.tl_hfjg - 5;
        lm.saveParkData(park);
        ParkVo back = lm.getParkData();
        Assert.Equal(3, back.tl_num);
        Assert.Equal(park.tl_time + 2 * GameManager.tl_hfjg, back.tl_time);

        // Fifty intervals away fills stamina to tl_max and clears tl_time to 0.
        park.tl_time = GameTool.GetTimeStamp() - 50 * GameManager.tl_hfjg;
        lm.saveParkData(park);
        back = lm.getParkData();
        Assert.Equal(back.tl_max, back.tl_num);
        Assert.Equal(0, back.tl_time);
    }
}
