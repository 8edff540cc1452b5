using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class SaveTests
{
    [Fact]
    public void parkAndTimeFileAreReadBackByAFreshLocalManager()
    {
        string dir = Play.newDir();
        Play.reset(dir);
        ParkVo park = new ParkVo();
        park.curLv = 3;
        park.setGold(12345);
        park.zuan = 77;
        LocalManager lm = new LocalManager();
        lm.saveParkData(park);
        lm.saveTimeData();
        Assert.DoesNotContain("curLv", File.ReadAllText(GameManager.Instance().GAMEJM_PATH));

        LocalManager fresh = new LocalManager();
        fresh.ReadData();
        fresh.ReadTimeData();
        ParkVo back = fresh.getParkData();
        Assert.Equal(3, back.curLv);
        Assert.Equal(12345, back.getGold());
        Assert.Equal(77, back.zuan);
        Assert.Equal(lm.heartTime, fresh.heartTime);
    }

    [Fact]
    public void oldPlainSaveIsReadWhenThereIsNoEncryptedOne()
    {
        string dir = Play.newDir();
        Play.reset(dir);
        Dictionary<string, string> map = new Dictionary<string, string>();
        map["park_key"] = "{\"curLv\":4,\"gold\":900,\"zuan\":5}";
        File.WriteAllText(GameManager.Instance().GAME_PATH, LitJson.JsonMapper.ToJson(map));
        LocalManager lm = new LocalManager();
        lm.ReadData();
        ParkVo back = lm.getParkData();
        Assert.Equal(4, back.curLv);
        Assert.Equal(900, back.getGold());
    }

    [Fact]
    public void eventBusDeliversToBothListenerForms()
    {
        Play.reset(Play.newDir());
        List<string> got = new List<string>();
        EventBus.Instance().addListener(GameEvent.Update_staffView, (UnityAction<Object>)((data) => got.Add("obj:" + (data as BaseEventVo).valstr)));
        EventBus.Instance().addListener(GameEvent.Update_staffView, (object data) => got.Add("any:" + (data as BaseEventVo).valstr));
        EventBus.Instance().addListener(GameEvent.Update_base, (object data) => got.Add("other"));
        EventBus.Instance().post(new BaseEvent(GameEvent.Update_staffView, new BaseEventVo("a")));
        Assert.Equal(new[] { "obj:a", "any:a" }, got);
    }
}
