/*
 * Drives the game through the Play and Engine helpers to check rewarded ads. It covers the diamond
 * ad and its daily limit, the check that catches a clock set back, TapTap login on a phone, and
 * how ads load and reload. Each test starts or restarts a save directory with Play.start, so
 * anything carried between starts must go through the saved park data, which is why saveOpenTime
 * writes to disk. An ad is played by ticking Engine past its length, and the rewards are then read
 * from gm.parkVo.
 */
using UnityEngine;
using Xunit;

public class AdTests
{
    /// <summary>
    /// The diamond, stamina and cheat prompts all share this dialog path, so tests read its
    /// txt_desc to tell which case opened it.
    /// </summary>
    const string dialog = "GameView/tlzsDialog";
    const string cheatDesc = "检测到作弊，作为惩罚，需要观看广告才能进入游戏,下次发现将不能进入游戏";

    /// <summary>
    /// Resolved through GameManager.Instance() on every access, so after each Play.start the tests
    /// read whichever instance is current.
    /// </summary>
    static GameManager gm { get { return GameManager.Instance(); } }

    /** 点看广告，广告播完（15秒） */
    static void watchAd(string dialogPath)
    {
        Play.click(dialogPath + "/btn_ad");
        // Ticking 16 seconds runs one second past the 15-second ad, so its reward has been paid
        // before the caller asserts.
        Engine.Tick(16);
    }

    /** 存档里的上次打开时间比现在早/晚 ahead 秒 */
    static void saveOpenTime(int ahead)
    {
        // openTime3 is a timestamp in seconds: a positive ahead puts the last open in the future,
        // which is how a clock set back looks, and -86400 makes it a day earlier.
        gm.parkVo.openTime3 = GameTool.GetTimeStamp() + ahead;
        // Written to the save because the checks under test run when Play.start reloads the park
        // data.
        gm.localManager.saveParkData(gm.parkVo);
    }

    static void startOnPhone(string dir)
    {
        Play.reset(dir);
        // The platform is set before the GameView is added, so the startup of that component sees
        // Android and takes the phone-only login path.
        Engine.platform = RuntimePlatform.Android;
        new GameObject("GameView").AddComponent<GameView>();
        Engine.Frame();
    }

    [Fact]
    public void anAdFromTheDiamondButtonPaysAHundredDiamonds()
    {
        Play.start(Play.newDir());
        Play.click("GameView/btn_addzuan");
        Assert.Equal("是否观看广告获取100钻石", Play.text(dialog + "/txt_desc"));
        // In this case the dialog hides its diamond button, so the ad is the only way to pay.
        Assert.False(Engine.Find(dialog + "/btn_zuan").activeSelf);
        Play.click(dialog + "/btn_ad");
        // The dialog closes as soon as the ad starts, but diamonds arrive only when the ad ends,
        // so the balance is still 0 before the tick.
        Assert.False(Engine.Find(dialog).activeSelf);
        Assert.Equal(0, gm.parkVo.zuan);
        Engine.Tick(16);
        Assert.Equal(100, gm.parkVo.zuan);
        // buyZuanNum counts the ad purchases left for the day: a new day gives 5, as the next test
        // shows, and this watch leaves 4.
        Assert.Equal(4, gm.parkVo.buyZuanNum);
        Assert.Equal("100", Play.text("GameView/topCanvas/top/img_zuan/Text"));
        // No timed task was set up, so the ad's length is not added to taskVo.time, unlike the
        // last test.
        Assert.Equal(0, gm.taskVo.time);
    }

    [Fact]
    public void diamondAdsStopAtFiveADayAndComeBackTheNextDay()
    {
        string dir = Play.newDir();
        Play.start(dir);
        // Only one purchase is left, so a single watch uses it up and the next tap shows the limit
        // toast instead of the dialog.
        gm.parkVo.buyZuanNum = 1;
        Play.click("GameView/btn_addzuan");
        watchAd(dialog);
        Play.click("GameView/btn_addzuan");
        Assert.False(Engine.Find(dialog).activeSelf);
        Assert.Contains("购买次数已达上限", Engine.Show("GameView/topCanvas"));

        // A restart on the same day keeps buyZuanNum at 0 from the save, so the daily count is not
        // reset.
        Play.start(dir);
        Assert.Equal(0, gm.parkVo.buyZuanNum);
        gm.parkVo.mfBxCount = 1;
        // The last open is moved a day back, so the next start treats it as a new day.
        saveOpenTime(-86400);
        Play.start(dir);
        // The new day restores 5 diamond ads and 3 water chests (mfBxCount) and keeps the 100
        // diamonds earned earlier.
        Assert.Equal(5, gm.parkVo.buyZuanNum);
        Assert.Equal(3, gm.parkVo.mfBxCount);
        Assert.Equal(100, gm.parkVo.zuan);
    }

    [Fact]
    public void aClockSetBackAsksForAnAdOnceThenRefusesTheGame()
    {
        string dir = Play.newDir();
        Play.start(dir);
        // A clock 500 s ahead is tolerated: no dialog opens and the task loads. A clock 3600 s
        // ahead below triggers the cheat prompt.
        saveOpenTime(500);
        Play.start(dir);
        Assert.False(Engine.Find(dialog).activeSelf);
        Assert.NotNull(gm.taskVo);

        saveOpenTime(3600);
        Play.start(dir);
        Assert.Equal(cheatDesc, Play.text(dialog + "/txt_desc"));
        // The task is held back while the cheat dialog is up, and watching the ad lets the game go
        // on.
        Assert.Null(gm.taskVo);
        watchAd(dialog);
        Assert.NotNull(gm.taskVo);
        // zuobiNum records the first offense, which decides how the next one is handled.
        Assert.Equal(1, gm.parkVo.zuobiNum);
        Assert.Equal("传说，森林之王陨落时", Play.text("GameView/txt_yd"));

        saveOpenTime(3600);
        // With zuobiNum already 1, a second set-back clock gets no ad offer: the main view is
        // hidden, a toast explains, and the task is never loaded.
        Play.start(dir);
        Assert.False(Engine.Find(dialog).activeSelf);
        Assert.False(Engine.Find("GameView/mainCtn").activeSelf);
        Assert.Contains("检测到多次作弊,游戏出现异常", Engine.Show("GameView/topCanvas"));
        Assert.Null(gm.taskVo);
    }

    [Fact]
    public void returningCatchesUpStaminaAndTheDayOrAsksForAnAdWhenTheClockWentBack()
    {
        Play.start(Play.newDir());
        ParkVo p = gm.parkVo;
        // The stamina timer starts two recovery intervals plus 5 s ago, so coming back adds
        // exactly 2 points (1+2=3) and moves tl_time on by two whole intervals, keeping the
        // leftover 5 s.
        int tlTime = GameTool.GetTimeStamp() - 2 * GameManager.tl_hfjg - 5;
        p.tl_num = 1;
        p.tl_time = tlTime;
        p.buyZuanNum = 0;
        p.openTime3 = GameTool.GetTimeStamp() - 86400;
        // Pausing and then resuming stands for switching away and back. The resume handler runs
        // the stamina catch-up and the day check, and openTime3 a day ago gives the daily reset of
        // buyZuanNum to 5.
        Engine.Pause(true);
        Engine.Pause(false);
        Assert.Equal(3, p.tl_num);
        Assert.Equal(tlTime + 2 * GameManager.tl_hfjg, p.tl_time);
        Assert.Equal(5, p.buyZuanNum);
        Assert.Equal("3/4", Play.text("GameView/Canvas/Panel/Bottom/btn_zhao/Text"));

        // Only set in memory, not saved: the resume check reads parkVo directly.
        p.openTime3 = GameTool.GetTimeStamp() + 3600;
        Engine.Pause(true);
        Engine.Pause(false);
        Assert.Equal(cheatDesc, Play.text(dialog + "/txt_desc"));
        Play.click(dialog + "/btn_ad");
        // 看广告时切出切回不再检查
        Engine.Pause(true);
        Engine.Pause(false);
        // The ad had already closed the dialog, and resuming during the ad brings no new prompt.
        Assert.False(Engine.Find(dialog).activeSelf);
        Engine.Tick(16);
        Assert.Equal(1, p.zuobiNum);
        // Once the ad ends, openTime3 is no later than now, so the next resume does not trigger
        // the check again.
        Assert.True(p.openTime3 <= GameTool.GetTimeStamp());
    }

    [Fact]
    public void aPhoneStartsThroughTapTapLoginOnceAndIsLoggedInAfter()
    {
        string dir = Play.newDir();
        startOnPhone(dir);
        // A first start on a phone shows LoginView and holds the task back until login.
        Assert.True(SceneTool.isViewShow(SceneTool.LoginView));
        Assert.Null(gm.taskVo);
        // onTapLogin is called directly on the view component, not through a tap on a button.
        Play.find("GameView/sceneUI/LoginView(Clone)").GetComponent<LoginView>().onTapLogin();
        Engine.Frame();
        Assert.False(SceneTool.isViewShow(SceneTool.LoginView));
        Assert.Equal("传说，森林之王陨落时", Play.text("GameView/txt_yd"));

        startOnPhone(dir);
        // On a second start in the same directory the login view is never created and the task
        // loads at once, so the login is kept in the save.
        Assert.False(SceneTool.sceneMap.ContainsKey(SceneTool.LoginView));
        Assert.NotNull(gm.taskVo);
    }

    [Fact]
    public void eachAdTypePaysOnlyItsOwnReward()
    {
        Play.start(Play.newDir());
        // With zero stamina and a fresh timer, tapping the recruit button opens the stamina
        // purchase dialog.
        gm.parkVo.tl_num = 0;
        gm.parkVo.tl_time = GameTool.GetTimeStamp();
        Play.click("GameView/Canvas/Panel/Bottom/btn_zhao");
        Assert.Equal("100", Play.text(dialog + "/btn_zuan/Text"));
        watchAd(dialog);
        // The stamina ad refills to 3 and pays no diamonds.
        Assert.Equal(3, gm.parkVo.tl_num);

        G_StaffVo staff = gm.staffAry[0];
        // Two skill points are given and then spent, and exp is set, so the reset has something to
        // refund: 2 points back and exp 0.
        staff.addSkillNum(2);
        staff.reduceSkillNum(2);
        staff.exp = 7;
        EventBus.Instance().post(new BaseEvent(GameEvent.Show_YGInfo, new BaseEventVo(staff.staffVo.ID)));
        Engine.Frame();
        Play.click("GameView/ygInfoDialog/btn_reset");
        watchAd("GameView/ygInfoDialog/zuanshiADDialog");
        Assert.Equal(2, staff.getSkillNum());
        Assert.Equal(0, staff.exp);
        // The reset ad changed neither stamina, diamonds, nor the diamond-ad count.
        Assert.Equal(3, gm.parkVo.tl_num);
        Assert.Equal(0, gm.parkVo.zuan);
        Assert.Equal(5, gm.parkVo.buyZuanNum);
    }

    [Fact]
    public void aClosedAdLoadsTheNextAndLengthensATimedTaskAndAnErrorReloadsAfterTwoSeconds()
    {
        Play.start(Play.newDir());
        int taskTime = GameTool.GetTimeStamp() - 100;
        gm.taskVo.time = taskTime;
        Play.click("GameView/btn_addzuan");
        Play.click(dialog + "/btn_ad");
        // isReady stays false while an ad is playing.
        Assert.False(ADTool.isReady());
        // 广告已放了30秒
        ADTool.adTime -= 30;
        Engine.Tick(16);
        // adTime holds the ad's length, at least 30 after the rewind above. Exactly that length is
        // added to the task's time, so the task is extended by the time spent watching.
        Assert.True(ADTool.adTime >= 30);
        Assert.Equal(taskTime + ADTool.adTime, gm.taskVo.time);
        // Closing an ad loads the next one.
        Assert.True(ADTool.isReady());

        Play.click("GameView/btn_addzuan");
        Play.click(dialog + "/btn_ad");
        // An AD_loading event carrying "error" stands for a failed load. The reload waits 2 s: the
        // ad is not ready at 1.9 s and is ready at 2.1 s.
        EventBus.Instance().post(new BaseEvent(GameEvent.AD_loading, new BaseEventVo("error")));
        Engine.Tick(1.9f);
        Assert.False(ADTool.isReady());
        Engine.Tick(0.2f);
        Assert.True(ADTool.isReady());
        // This brings the total past 16 s, so the ad started above runs to its end.
        Engine.Tick(14);
    }
}
