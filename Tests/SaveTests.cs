/*
 * Checks that a plain JSON save at GAME_PATH is read when there is no encrypted one. The test
 * writes a dictionary whose park_key entry holds the park data as JSON, then ReadData and
 * getParkData must return its level and gold.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

public class SaveTests
{
    [Fact]
    public void oldPlainSaveIsReadWhenThereIsNoEncryptedOne()
    {
        string dir = Play.newDir();
        // reset without start means no running game writes its own save before the test's file.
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
}
