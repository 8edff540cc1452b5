/*
 * Persists game progress by keeping one in-memory snapshot per category: park, buildings, staff,
 * customers, task and chests. Each save* method rebuilds the snapshots it is given from runtime
 * objects, then calls saveData. saveData serializes the snapshots into JSON strings in saveDataMap
 * and writes the whole map, passed through AESTool.RST_AesEncrypt_Base64, to GAMEJM_PATH. ReadData
 * has to run before the get* methods to see stored progress; it fills the snapshots from the
 * encrypted file, or from plain JSON at GAME_PATH when no encrypted file exists. The get* methods
 * turn snapshots back into runtime objects, resolving configuration rows through ConfigManager and
 * clearing cooldowns that have elapsed. heartTime is kept separately in the file at GAMETIME_Path.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.IO;

public class LocalManager
{
	public void saveChestData(List<G_ChestVo> ary)
	{
		// The list is rebuilt from scratch, so chests missing from ary drop out of the save, and
		// an empty ary stores an empty list.
		chestVoAry.Clear();
		for (int i = 0;i<ary.Count;i++)
		{
			chestVoAry.Add(ary[i].getChestVo());
		}
		saveData();
	}
	#region 保存数据（公会任务、交易中心、公会任务、交易中心 ）
	public void saveTaskData(G_TaskVo taskVo)
	{
		// Only the task snapshot changes, but saveData still rewrites the entire file with every
		// current snapshot.
		saveTaskVo=taskVo.getTaskVo();
        saveData();
	}

    public void saveTaskAndPark(ParkVo parkVo, G_TaskVo taskVo)
    {
        // Both snapshots are replaced before one saveData call, so the file is written once rather
        // than twice.
        saveTaskVo = taskVo.getTaskVo();
        saveparkVo = parkVo.getSaveParkVo();
        saveData();
    }
    #endregion
    #region 保存数据（交易中心 ）
    //保存：核心数据
    public void saveParkData(ParkVo parkVo)
	{
		saveparkVo = parkVo.getSaveParkVo ();
		saveData ();
	}
    //加载：核心数据
    public ParkVo getParkData()
    {
        // Starts from ParkVo defaults. When nothing was loaded (saveparkVo is null), those
        // defaults are returned as they are and the audio flag below is left alone.
        ParkVo parkVo = new ParkVo();
        if (saveparkVo != null)
        {
            //监测体力和耐力时间
            //tl_num 体力现有数量  tl_max体力总量
            if (saveparkVo.tl_time == 0)
            {
                // A tl_time of 0 means no regeneration is pending, so the stored count is used
                // unchanged.
                parkVo.tl_time = 0;
                parkVo.tl_num = saveparkVo.tl_num;
            }
            else
            {
                // Counts whole regeneration intervals since tl_time. Example: with
                // GameManager.tl_hfjg of 100, tl_time 1000 and now 1250, cha is 2. A stored tl_num
                // of 3 under a tl_max of 10 then becomes 5, and tl_time moves to 1200, keeping the
                // 50 units of partial progress toward the next point.
                int cha = (int)Mathf.Floor((GameTool.GetTimeStamp() - saveparkVo.tl_time) / GameManager.tl_hfjg);
                // Reaching or passing the cap clamps tl_num to tl_max and clears tl_time. Nothing
                // more is counted until tl_time is set again.
                if (cha + saveparkVo.tl_num >= parkVo.tl_max)
                {
                    parkVo.tl_num = parkVo.tl_max;
                    parkVo.tl_time = 0;
                }
                else
                {
                    parkVo.tl_num = cha + saveparkVo.tl_num;
                    parkVo.tl_time = saveparkVo.tl_time + cha * GameManager.tl_hfjg;
                }
            }
            parkVo.freeTaskChange_time = saveparkVo.freeTaskChange_time;
            // Once freeCD has fully passed since freeTaskChange_time, the cooldown is cleared to
            // 0. Otherwise the stored start time is kept, so the remaining wait can be computed
            // from it.
            if (GameManager.freeCD - (GameTool.GetTimeStamp() - saveparkVo.freeTaskChange_time) <= 0)
            {
                parkVo.freeTaskChange_time = 0;
            }
            parkVo.curLv = saveparkVo.curLv;
            parkVo.exp = saveparkVo.exp;
            // gold goes through setGold, unlike the other values here, which are copied by direct
            // assignment.
            parkVo.setGold(saveparkVo.gold);
            parkVo.zuan = saveparkVo.zuan;
            parkVo.onlyId = saveparkVo.onlyId;
            parkVo.lvDHComplete = saveparkVo.lvDHComplete;
            parkVo.shuiBXId = saveparkVo.shuiBXId;
            // A shuiBXId of 0 skips the chest lookup and leaves shuiBXTime at its ParkVo default.
            if (parkVo.shuiBXId != 0)
            {
                ChestVo shuichestVo=GameManager.Instance().configManager.getChestVoById(parkVo.shuiBXId);
                parkVo.shuiBXTime = saveparkVo.shuiBXTime;
                // The chest's free_timer is scaled by 60 and compared with the elapsed timestamp
                // difference. Once that wait has run out, the time is reset to 0.
                if (shuichestVo.free_timer * 60 - (GameTool.GetTimeStamp() - saveparkVo.shuiBXTime)<=0)
                {
                    parkVo.shuiBXTime = 0;
                }
            }
            parkVo.yinyue = saveparkVo.yinyue;
            parkVo.yinxiao = saveparkVo.yinxiao;
            // Loading the park also applies the sound setting globally: yinxiao 1 turns AudioMgr
            // sound on, and any other value turns it off.
            if (parkVo.yinxiao == 1)
            {
                AudioMgr.instance.isPlaySound = true;
            }
            else
            {
                AudioMgr.instance.isPlaySound = false;
            }
            parkVo.fuhaoMust = saveparkVo.fuhaoMust;
            // moveScaleAry is assigned by reference, so the ParkVo and the loaded snapshot share
            // one array until saveparkVo is replaced by a later save.
            parkVo.moveScaleAry = saveparkVo.moveScaleAry;
            parkVo.openTime3 = saveparkVo.openTime3;
            parkVo.mfBxCount = saveparkVo.mfBxCount;
            parkVo.buyZuanNum = saveparkVo.buyZuanNum;
            parkVo.zuobiNum = saveparkVo.zuobiNum;
        }
        return parkVo;
	}
    #endregion
    #region 保存数据（建筑）  
    public void saveBuildAndParkData(ParkVo parkVo,List<G_BuildVo> ary)
	{
		// Park and building snapshots are replaced together, so one saveData call writes both.
		saveparkVo = parkVo.getSaveParkVo ();
		buildVoAry.Clear ();
		for (int i = 0; i < ary.Count; i++) {
			buildVoAry.Add (ary[i].getSaveBuildVo());
		}
		saveData ();
	}

	public void saveBuildData(List<G_BuildVo> ary)
	{		
		buildVoAry.Clear ();
		for (int i = 0; i < ary.Count; i++) {
			buildVoAry.Add (ary[i].getSaveBuildVo());
		}
		saveData ();
	}
    #endregion

    #region 保存、读取数据（员工）
    public void saveStaffAndParkData(ParkVo parkVo,List<G_StaffVo> ary)
	{
        // The staff snapshot is cleared and refilled in ary's order, and getStaffData later
        // returns staff in that same order.
        saveparkVo = parkVo.getSaveParkVo();
		staffVoAry.Clear ();
		for (int i = 0; i < ary.Count; i++) {
			staffVoAry.Add (ary[i].getSaveStaffVo());
		}
        saveData ();
	}

	public void saveStaffData(List<G_StaffVo> ary)
	{
		staffVoAry.Clear ();
		for (int i = 0; i < ary.Count; i++) {
			staffVoAry.Add (ary[i].getSaveStaffVo());
		}
		saveData ();
	}
	#endregion
	#region 获取保存的数据（宝箱）
	public List<G_ChestVo> getChestData()
	{
		ConfigManager configManager = GameManager.Instance().configManager;
		List<G_ChestVo> ary= new List<G_ChestVo>();
		for (int i = 0; i < chestVoAry.Count; i++) 
		{
				// Each saved chest goes through G_ChestVo.parse, and the saved order is kept.
				G_ChestVo chestVo = G_ChestVo.parse(chestVoAry[i]);
				ary.Add (chestVo);
		}
		return ary;
	}
	#endregion
	#region 获取保存的数据（交易中心任务、交易中心 ）
	//首先获取接任务保存的数据，若没有则读取第一个交易中心任务数据
	public G_TaskVo getTaskData()
	{
		// A saved task takes priority; only when there is none is a starting task built from
		// configuration.
		if (saveTaskVo != null) {
			return G_TaskVo.parse(saveTaskVo);
		} else {
			ConfigManager configManager = GameManager.Instance().configManager;
			// Index 0 of getYDTaskVo supplies the default task. It gets accept = 1, which the
			// SaveTaskVo state list gives as ready.
			TaskVo taskVo = configManager.getYDTaskVo(0);
			G_TaskVo g_taskVo= new G_TaskVo();
			g_taskVo.taskVo = taskVo;
			g_taskVo.accept = 1;
			for (int i = 0; i < taskVo.done_con.Length; i++) {
				G_TaskCondVo g_taskCondVo= new G_TaskCondVo();
				// done_con holds condition ids as text. Each is parsed with int.Parse, which
				// throws FormatException on a non-numeric entry, and one G_TaskCondVo is added per
				// entry, in order.
				g_taskCondVo.taskCondVo = configManager.getTaskCondVo (int.Parse(taskVo.done_con [i]));
				g_taskVo.taskCondVoAry.Add (g_taskCondVo);
			}
			return g_taskVo;
		}
	}
	#endregion
	#region 获取保存的数据（建筑）
	public List<G_BuildVo> getBuildData()
	{
		ConfigManager configManager = GameManager.Instance().configManager;
		List<G_BuildVo> ary= new List<G_BuildVo>();

		for (int i = 0; i < buildVoAry.Count; i++) 
		{
				SaveBuildVo saveBuildVo = buildVoAry[i];
				G_BuildVo build=new G_BuildVo();
				// Each saved level number is turned into its configuration row by a separate
				// ConfigManager lookup. Only exp, dlStaffId, staffIdAry, jiaomaiTime and isSuo are
				// copied straight from the save.
				build.buildingVo = configManager.getBuildingVo (saveBuildVo.id);
				build.levelVo = configManager.getBuildLvVo(saveBuildVo.lv);
				build.customerSeatVo = configManager.getCustomerSeatVo(saveBuildVo.customerLv);
				build.staffSeatVo = configManager.getStaffSeatVo(saveBuildVo.staffLv);                
				build.huojiaVo = configManager.getHuojiaVo(saveBuildVo.huojiaLv);                
				build.specialSkillVo = configManager.getSpecialSkillVo(saveBuildVo.specialSkillLv);                
				build.spoilsVo = configManager.getSpoilsVo(saveBuildVo.spoilsLv);
				build.exp = saveBuildVo.exp;
				build.dlStaffId = saveBuildVo.dlStaffId;
				// staffIdAry is assigned by reference, so the runtime building and the loaded
				// snapshot share one array.
				build.staffIdAry = saveBuildVo.staffIdAry;
				// Items, monsters and dl entries are rebuilt through their parse methods in the
				// order they were saved.
				for (int j = 0; j < saveBuildVo.itemVoAry.Count; j++) 
				{
					build.itemAry.Add (G_ItemVo.parse (saveBuildVo.itemVoAry [j]));
				}
				for (int j = 0; j < saveBuildVo.monsterVoAry.Count; j++) 
				{
					build.monsterAry.Add (G_MonsterVo.parse (saveBuildVo.monsterVoAry [j]));
				}
				for (int k = 0; k < saveBuildVo.dlVoAry.Count; k++) 
				{
					build.dlAry.Add (G_ItemVo.parse (saveBuildVo.dlVoAry [k]));
				}
				build.jiaomaiTime = saveBuildVo.jiaomaiTime;
				// Same rule as freeTaskChange_time: once jiaomaiCD has elapsed since jiaomaiTime,
				// the time is cleared to 0.
				if (GameManager.jiaomaiCD - (GameTool.GetTimeStamp() - saveBuildVo.jiaomaiTime)<=0)
                {
					build.jiaomaiTime = 0;
				}
				build.isSuo = saveBuildVo.isSuo;
				ary.Add (build);
		}
		return ary;
	}
	#endregion
	#region 获取保存的数据（员工）	
	public List<G_StaffVo> getStaffData()
	{
		ConfigManager configManager = GameManager.Instance().configManager;
		List<G_StaffVo> ary= new List<G_StaffVo>();
		for (int i = 0; i < staffVoAry.Count; i++) 
		{
			G_StaffVo g_staffVo = G_StaffVo.parse(staffVoAry [i]);
			ary.Add (g_staffVo);
		}
		return ary;
	}
    #endregion
    #region 获取保存数据(冒险者)  
    public List<G_CustomerVo> getCustomerData()
    {
        ConfigManager configManager = GameManager.Instance().configManager;
        List<G_CustomerVo> ary = new List<G_CustomerVo>();
        return ary;
    }
    #endregion
    /// <summary>
    /// Holds one JSON string per category key. The map persists between calls, so any key loaded
    /// from the file survives later saves even if no snapshot writes it.
    /// </summary>
    private Dictionary<string ,string> saveDataMap=new Dictionary<string, string>();

	//从配置文件中读取数据
	public void ReadData(){
        // The encrypted file wins: when it exists, the plain JSON file at GAME_PATH is not read at
        // all.
        if (File.Exists(GameManager.Instance().GAMEJM_PATH))
        {
            StreamReader sr = new StreamReader(GameManager.Instance().GAMEJM_PATH);
            // Only the first line is read. saveData writes the encoded text with Write and no
            // newline, so the whole payload sits on that one line.
            string lgs = AESTool.RST_AesDecrypt_Base64(sr.ReadLine());
            saveDataMap = JsonMapper.ToObject<Dictionary<string, string>>(lgs);
            if (saveDataMap != null)
            {
                // Each key that is present replaces its snapshot. A missing key leaves that
                // snapshot as it was, for example an empty list, or null for park and task.
                if (saveDataMap.ContainsKey(park_key))
                {
                    saveparkVo = JsonMapper.ToObject<SaveParkVo>(saveDataMap[park_key]);
                }
                if (saveDataMap.ContainsKey(build_key))
                {
                    buildVoAry = JsonMapper.ToObject<List<SaveBuildVo>>(saveDataMap[build_key]);
                }
                if (saveDataMap.ContainsKey(staff_key))
                {
                    staffVoAry = JsonMapper.ToObject<List<SaveStaffVo>>(saveDataMap[staff_key]);
                }
                if (saveDataMap.ContainsKey(customer_key))
                {
                    customerVoAry = JsonMapper.ToObject<List<SaveCustomerVo>>(saveDataMap[customer_key]);
                }
                if (saveDataMap.ContainsKey(task_key))
                {
                    saveTaskVo = JsonMapper.ToObject<SaveTaskVo>(saveDataMap[task_key]);
                }
                if (saveDataMap.ContainsKey(chest_key))
                {
                    chestVoAry = JsonMapper.ToObject<List<SaveChestVo>>(saveDataMap[chest_key]);
                }
            }
            else
            {
                // A null map from JsonMapper is replaced with an empty one, so saveData can still
                // store keys into it.
                saveDataMap = new Dictionary<string, string>();
            }
            sr.Close();
        }
        else if(File.Exists(GameManager.Instance().GAME_PATH)){
			
			StreamReader sr = new StreamReader(GameManager.Instance().GAME_PATH);
			JsonReader reader=new JsonReader(sr);
			// Fallback path: the plain file is parsed straight from the stream through LitJson's
			// JsonReader, then handled per key exactly as above.
			saveDataMap=JsonMapper.ToObject<Dictionary<string,string>>(reader);
			if(saveDataMap!=null)
			{
				if (saveDataMap.ContainsKey (park_key)) {
					saveparkVo = JsonMapper.ToObject<SaveParkVo> (saveDataMap [park_key]);
				}
				if(saveDataMap.ContainsKey(build_key)){
					buildVoAry=JsonMapper.ToObject<List<SaveBuildVo>>(saveDataMap[build_key]);
				}
				if(saveDataMap.ContainsKey(staff_key))
				{
					staffVoAry=JsonMapper.ToObject<List<SaveStaffVo>>(saveDataMap[staff_key]);
				}
				if(saveDataMap.ContainsKey(customer_key))
				{
					customerVoAry=JsonMapper.ToObject<List<SaveCustomerVo>>(saveDataMap[customer_key]);
				}
				if(saveDataMap.ContainsKey(task_key))
				{
					saveTaskVo=JsonMapper.ToObject<SaveTaskVo>(saveDataMap[task_key]);
				}
				if(saveDataMap.ContainsKey(chest_key))
				{
					chestVoAry=JsonMapper.ToObject<List<SaveChestVo>>(saveDataMap[chest_key]);
				}
			}else
			{
				saveDataMap=new Dictionary<string, string>();
			}
			sr.Close();
		}
	}


	//保存游戏数据到配置文件中
	private void saveData()
	{
		//保存总数据
		string parkData = saveparkVo != null ? JsonMapper.ToJson(saveparkVo):"";
		string buildData=JsonMapper.ToJson(buildVoAry);
		string staffData=JsonMapper.ToJson(staffVoAry);
		string customerData=JsonMapper.ToJson(customerVoAry);
		string taskData=saveTaskVo != null ? JsonMapper.ToJson(saveTaskVo):"";
		string chestData=JsonMapper.ToJson(chestVoAry);
		// Lists are always written, so an empty one is stored as an empty JSON array. Park and
		// task are written only when a snapshot exists; a null snapshot leaves whatever value the
		// map already had for that key.
		if(parkData != "")
		{
			saveDataMap [park_key] = parkData;
		}
		if(taskData != "")
		{
			saveDataMap [task_key] = taskData;
		}
		saveDataMap[build_key]=buildData;
		saveDataMap[staff_key]=staffData;
		saveDataMap[customer_key]=customerData;
		saveDataMap [chest_key] = chestData;

		// StreamWriter opens the path for overwrite, so each save replaces the whole file. Only
		// the encrypted file is written here, never GAME_PATH.
		StreamWriter sw=new StreamWriter(GameManager.Instance().GAMEJM_PATH);
		string encodeS=AESTool.RST_AesEncrypt_Base64(JsonMapper.ToJson(saveDataMap));
		sw.Write(encodeS);
		sw.Close();
	}

	public void clearData()
	{
		// Empties the map and resets all three files: GAME_PATH gets an empty JSON object, the
		// time file gets 0, and GAMEJM_PATH gets an encrypted empty map. The in-memory snapshots
		// are left as they are, so the next save* call writes them back into the map.
		saveDataMap.Clear ();
		StreamWriter sw=new StreamWriter(GameManager.Instance().GAME_PATH);
		sw.Write(JsonMapper.ToJson(saveDataMap));
		sw.Close();

		// A stored 0 makes ReadTimeData treat the next load as fresh and stamp the current time
		// instead.
		heartTime=0;
		StreamWriter sw1 = new StreamWriter(GameManager.Instance().GAMETIME_Path);
		sw1.Write(heartTime);
		sw1.Close();

		StreamWriter sw2 = new StreamWriter(GameManager.Instance().GAMEJM_PATH);
		string encodeS=AESTool.RST_AesEncrypt_Base64(JsonMapper.ToJson(saveDataMap));
		sw2.Write(encodeS);
		sw2.Close();
	}
	#region 保存、读取数据（时间）
	public int heartTime;//最后一次保存数据的时间

	public void ReadTimeData()
	{
		if (File.Exists(GameManager.Instance().GAMETIME_Path))
		{
			StreamReader sr = new StreamReader(GameManager.Instance().GAMETIME_Path);
			// Parses the first line with int.Parse, so an empty or non-numeric line throws here.
			heartTime = int.Parse(sr.ReadLine());
			sr.Close();
		}
		// A missing file or a stored 0 both fall back to the current timestamp.
		if (heartTime == 0)
		{
			heartTime = GameTool.GetTimeStamp();
		}

	}
	public void saveTimeData()
	{
		// Updates the time in memory and on disk together, overwriting the previous value.
		heartTime = GameTool.GetTimeStamp();
		StreamWriter sw = new StreamWriter(GameManager.Instance().GAMETIME_Path);
		sw.Write(heartTime);
		sw.Close();
	}
	#endregion
	#region 存储数据
	#region 数据变量	
	/// <summary>
	/// Keys of saveDataMap, one per snapshot category. Changing one would leave data saved under
	/// the old key unread.
	/// </summary>
	private const string park_key="park_key";
	private const string build_key="build_key";
	private const string staff_key="staff_key";
	private const string customer_key="customer_key";
	private const string task_key="task_key";
    private const string chest_key = "chest_key";

	/// <summary>
	/// Null until ReadData finds park_key or a park save runs. getParkData and saveData both check
	/// it for null before use.
	/// </summary>
	private SaveParkVo saveparkVo;
	private List<SaveBuildVo> buildVoAry = new List<SaveBuildVo>();
	private List<SaveStaffVo> staffVoAry = new List<SaveStaffVo>();
	private List<SaveCustomerVo> customerVoAry = new List<SaveCustomerVo>();
	/// <summary>
	/// Null until a task is loaded or saved. getTaskData falls back to the configured starting task
	/// while it stays null.
	/// </summary>
	private SaveTaskVo saveTaskVo;
    private List<SaveChestVo> chestVoAry = new List<SaveChestVo>();

	#endregion
	#endregion
}
/// <summary>
/// Serialized building state. The level fields are resolved through ConfigManager by getBuildData,
/// while the item, monster and dl lists are stored as save records and parsed back.
/// </summary>
public class SaveBuildVo
{
	public int id;
	public int lv;
	public int customerLv;
	public int huojiaLv;
	public int staffLv;
	public int specialSkillLv;
	public int spoilsLv;
	public int exp;
	public int dlStaffId;
	public List<SaveItemVo> itemVoAry=new List<SaveItemVo>();
	public List<SaveMonsterVo> monsterVoAry=new List<SaveMonsterVo>();
	/// <summary>
	/// Starts with four slots, so a fresh record serializes as four zero ids.
	/// </summary>
	public int [] staffIdAry=new int[4];
	public List<SaveItemVo> dlVoAry=new List<SaveItemVo>();
	public int jiaomaiTime;
	public int isSuo;
}
//宝箱
public class SaveChestVo
{
	public int id;
	public int state;
	public int waitState;
	public int time;
}
/// <summary>
/// Loaded into customerVoAry by ReadData and written back by saveData along with the other lists.
/// </summary>
public class SaveCustomerVo
{	
	public long customerId;
	public int buildId;
	public int id;
	public int gold;
	public int hp;
	public int lv;
	public Point pos=new Point();
	public List<SaveItemVo> itemVoAry=new List<SaveItemVo>();
	public XQVo[] xqVoAry;
}
public class SaveItemVo
{
	public int id;
	public int lv;
	public int num;
	public int time;
	public int staffId;
	public int staffSkillId;
	public int bj;
}
public class SaveMonsterVo
{
	public long monsterId;
	public int id;
	public int lv;
	public int hp;
	public int num;
	public int time;
	public int staffId;
	public int staffSkillId;
	public int bj;
}
/// <summary>
/// Field initializers set the values of a new snapshot: onlyId and curLv start at 1, yinyue and
/// yinxiao at 1 (which getParkData reads as sound on), and fuhaoMust and zuobiNum at 1.
/// </summary>
public class SaveParkVo
{
	public int tl_num;
	/// <summary>
	/// 0 marks no regeneration in progress. Any other value is the timestamp from which getParkData
	/// counts intervals.
	/// </summary>
	public int tl_time;

	public long onlyId=1;

	public int curLv=1;
	public long exp;
	public long gold;
	public int zuan;
	/// <summary>
	/// Three slots, each null until filled.
	/// </summary>
	public string[] moveScaleAry=new string[3];
    public int freeTaskChange_time;
	public int yinyue=1;
	public int yinxiao=1;
	//是否生成新的奢华宾客的指示值
	public int fuhaoMust=1;
	public int lvDHComplete;
	public int shuiBXId;
	/// <summary>
	/// getParkData compares this with the chest's free_timer times 60 to decide whether the wait
	/// has ended.
	/// </summary>
	public int shuiBXTime;
	public int mfBxCount;
	public int openTime3;
	public int buyZuanNum;
	public int zuobiNum=1;
}
public class SaveSkillVo
{	
	public int id;
	public int lv;
}
/// <summary>
/// Saved staff record, turned back into a G_StaffVo by G_StaffVo.parse in getStaffData.
/// </summary>
public class SaveStaffVo
{
	public int id;
	public int lv;
	public int skillNum;
	public int totalNum;
	public int exp;
	public List<SaveSkillVo> skillAry=new List<SaveSkillVo>();
	//技能点数字典，key是技能id，value是技能点数
	public Dictionary<string ,int > skillNumMap=new Dictionary<string, int>();
	public int buyNum;
	public int jlLv;
}
public class SaveTaskCondVo
{
	//任务条件ID  
	public int id;
	//任务条件 数量
	public int num;
	//任务条件 总数量
	public int total;
	//任务条件 状态 0 不能完成	1 能完成  2 完成
	public int state;
	/// <summary>
	/// Each filter list starts empty rather than null, so a fresh record serializes with empty
	/// arrays.
	/// </summary>
	public List<string > xqAry=new List<string>();
	public List<string > jobAry=new List<string>();
	public List<string > raceAry=new List<string>();
	public List<string > monsterAry=new List<string>();
	public List<string > itemAry=new List<string>();
	public List<string > buildAry=new List<string>();
}
/// <summary>
/// Saved task together with its condition list. getTaskData hands it to G_TaskVo.parse whenever one
/// was loaded or saved.
/// </summary>
public class SaveTaskVo
{
	//任务ID
	public int id;
	//任务状态 0未就绪 1已就绪 2已领取 3未出现中  4已消失 
	public int accept;
	//任务难度
	public int hard;
	//就绪时间
	public int time;
	//是否为定时任务
	public int isTimeTask;
	//isTimeTask为1时，即定时任务的时候，是否过期
	public int isoutTime;
	//宝箱
	public int chestId;
	//任务条件
	public List<SaveTaskCondVo> taskCondVoAry = new List<SaveTaskCondVo>();
}
