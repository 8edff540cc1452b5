/// <summary>
/// Tracks one chest's lock state and free-wait state along with a time value, and converts them to
/// and from SaveChestVo. parse checks the saved time against the current timestamp.
/// </summary>
public class G_ChestVo {
    public ChestVo chestVo;
    public int state;//0.上锁 1.正在解锁 2.未锁定
    public int waitState;// 0没有免费解锁. 1.正在免费倒计时   2.免费时间到
    public int time;//剩余时间

    public SaveChestVo getChestVo()
    {
        return new SaveChestVo() {id = chestVo.ID, time = time, state = state, waitState = waitState };
    }

    public static G_ChestVo parse(SaveChestVo vo)
    {
        ConfigManager config = GameManager.Instance().configManager;
        G_ChestVo chestVo = new G_ChestVo();
        chestVo.chestVo = config.getChestVoById(vo.id);
        chestVo.state = vo.state;
        chestVo.waitState = vo.waitState;
        if (vo.state == 1)
        {
            // Example: unlock_timer 5 gives 300; a stored time of 1000 with timestamp 1400 gives
            // -100, so the chest becomes unlocked. A positive result keeps the stored time as is.
            // The waitState block below also writes time, so its value wins when both states are
            // 1.
            chestVo.time = chestVo.chestVo.unlock_timer * 60 - GameTool.GetTimeStamp() + vo.time;
            if (chestVo.time <= 0)
            {
                chestVo.state = 2;
                chestVo.time = 0;
            }
            else
            {
                chestVo.time = vo.time;
            }
        }

        if (vo.waitState == 1)
        {
            chestVo.time = chestVo.chestVo.free_timer * 60 - GameTool.GetTimeStamp() + vo.time;
            if (chestVo.time <= 0)
            {
                chestVo.waitState = 2;
                chestVo.time = 0;
            }
            else
            {
                chestVo.time = vo.time;
            }
        }

        return chestVo;
    }

    public void unlock()
    {
        state = 2;
        time = 0;
    }
}
