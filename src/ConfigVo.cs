/*
 * Plain record classes of public fields, one per kind of configuration row: buildings, skills,
 * chests, customers, items, monsters, staff, and the level and upgrade tiers. LocalManager fetches
 * several of these through ConfigManager lookups such as getBuildingVo and getChestVoById. Each
 * class has its own clone(), which returns a new instance. Scalar and string fields are copied by
 * assignment. Each string[] field gets a newly allocated array of the same length with the entries
 * copied in, so changing elements of a clone's array leaves the source untouched. The classes
 * share no state and do not depend on each other. Any array field must be non-null before clone is
 * called, because its Length is read.
 */
using System;
using System.Collections.Generic;
using LitJson;
/// <summary>
/// Building definition row. LocalManager.getBuildData obtains one through
/// configManager.getBuildingVo using the building id from the save file.
/// </summary>
public class BuildingVo
{
	public int ID;
	public string build_name;
	public int build_icon;
	public int build_cost;
	public int unlock;
	public string[] special_skill;
	public string build_des;
	public BuildingVo clone()
	{
		BuildingVo t_vo=new BuildingVo();
		t_vo.ID=ID;
		t_vo.build_name=build_name;
		t_vo.build_icon=build_icon;
		t_vo.build_cost=build_cost;
		t_vo.unlock=unlock;
		// A fresh array sized to the source, then CopyTo from index 0. For example, a source
		// holding two strings yields a new two-slot array with the same two strings, and writing
		// t_vo.special_skill[0] afterwards changes only the copy. A null special_skill throws
		// NullReferenceException here.
		t_vo.special_skill=new string[special_skill.Length];
		special_skill.CopyTo(t_vo.special_skill, 0);
		t_vo.build_des=build_des;
		return t_vo;
	}
}
/// <summary>
/// Per-level building row, looked up by getBuildData with getBuildLvVo from the saved building
/// level. clone allocates a new unlock_fun array in the same way.
/// </summary>
public class Building_levelVo
{
	public int build_level;
	public int build_type;
	public int build_exp;
	public int level_cost;
	public int cost_exp;
	public string[] unlock_fun;
	public Building_levelVo clone()
	{
		Building_levelVo t_vo=new Building_levelVo();
		t_vo.build_level=build_level;
		t_vo.build_type=build_type;
		t_vo.build_exp=build_exp;
		t_vo.level_cost=level_cost;
		t_vo.cost_exp=cost_exp;
		t_vo.unlock_fun=new string[unlock_fun.Length];
		unlock_fun.CopyTo(t_vo.unlock_fun, 0);
		return t_vo;
	}
}
/// <summary>
/// Skill definition row whose only array field is type_para. It holds its entries as text, so any
/// numeric use has to parse them.
/// </summary>
public class Business_skillVo
{
	public int ID;
	public string skill_name;
	public int skill_icon;
	public int belong;
	public int skill_quality;
	public int use_type;
	public int use_cost;
	public int skill_type;
	public string[] type_para;
	public string skill_des;
	public Business_skillVo clone()
	{
		Business_skillVo t_vo=new Business_skillVo();
		t_vo.ID=ID;
		t_vo.skill_name=skill_name;
		t_vo.skill_icon=skill_icon;
		t_vo.belong=belong;
		t_vo.skill_quality=skill_quality;
		t_vo.use_type=use_type;
		t_vo.use_cost=use_cost;
		t_vo.skill_type=skill_type;
		t_vo.type_para=new string[type_para.Length];
		type_para.CopyTo(t_vo.type_para, 0);
		t_vo.skill_des=skill_des;
		return t_vo;
	}
}
/// <summary>
/// Per-level skill row made only of int fields. clone is a straight field-for-field assignment,
/// with no array to allocate and nothing that can fail on null.
/// </summary>
public class Business_skill_levelVo
{
	public int ID;
	public int skill_level;
	public int skill_type;
	public int quality;
	public int need_points;
	public int cost;
	public int item_lv_min;
	public int item_lv_max;
	public int buy_speed;
	public int sale_price;
	public int produce_speed;
	public int give_staff_exp;
	public Business_skill_levelVo clone()
	{
		Business_skill_levelVo t_vo=new Business_skill_levelVo();
		t_vo.ID=ID;
		t_vo.skill_level=skill_level;
		t_vo.skill_type=skill_type;
		t_vo.quality=quality;
		t_vo.need_points=need_points;
		t_vo.cost=cost;
		t_vo.item_lv_min=item_lv_min;
		t_vo.item_lv_max=item_lv_max;
		t_vo.buy_speed=buy_speed;
		t_vo.sale_price=sale_price;
		t_vo.produce_speed=produce_speed;
		t_vo.give_staff_exp=give_staff_exp;
		return t_vo;
	}
}
/// <summary>
/// Chest row. getParkData multiplies free_timer by 60 before comparing it with a difference of two
/// GameTool timestamps, so free_timer is counted in units 60 times larger than the timestamp's.
/// </summary>
public class ChestVo
{
	public int ID;
	public string chest_name;
	public int chest_icon;
	public int chest_float;
	public int chest_per;
	public int gold_base;
	public int gold_para;
	public int normal_staff_skill;
	public string[] normal_staff_number;
	public int rare_staff_skill;
	public string[] rare_staff_number;
	public int epic_staff_skill;
	public string[] epic_staff_number;
	public int all_number;
	public int unlock_timer;
	public int free_timer;
	public string chest_des;
	public ChestVo clone()
	{
		ChestVo t_vo=new ChestVo();
		t_vo.ID=ID;
		t_vo.chest_name=chest_name;
		t_vo.chest_icon=chest_icon;
		t_vo.chest_float=chest_float;
		t_vo.chest_per=chest_per;
		t_vo.gold_base=gold_base;
		t_vo.gold_para=gold_para;
		t_vo.normal_staff_skill=normal_staff_skill;
		// The three staff_number arrays are copied independently, each into its own new array. All
		// three must be non-null, or clone throws at the first null one before returning anything.
		t_vo.normal_staff_number=new string[normal_staff_number.Length];
		normal_staff_number.CopyTo(t_vo.normal_staff_number, 0);
		t_vo.rare_staff_skill=rare_staff_skill;
		t_vo.rare_staff_number=new string[rare_staff_number.Length];
		rare_staff_number.CopyTo(t_vo.rare_staff_number, 0);
		t_vo.epic_staff_skill=epic_staff_skill;
		t_vo.epic_staff_number=new string[epic_staff_number.Length];
		epic_staff_number.CopyTo(t_vo.epic_staff_number, 0);
		t_vo.all_number=all_number;
		t_vo.unlock_timer=unlock_timer;
		t_vo.free_timer=free_timer;
		t_vo.chest_des=chest_des;
		return t_vo;
	}
}
/// <summary>
/// Only ints and strings, all copied by assignment. Strings are immutable, so later changes to the
/// source's fields cannot show up in the clone.
/// </summary>
public class CustomerVo
{
	public int ID;
	public string race_name;
	public string job_name;
	public int skeleton;
	public int sex;
	public int race;
	public int job;
	public CustomerVo clone()
	{
		CustomerVo t_vo=new CustomerVo();
		t_vo.ID=ID;
		t_vo.race_name=race_name;
		t_vo.job_name=job_name;
		t_vo.skeleton=skeleton;
		t_vo.sex=sex;
		t_vo.race=race;
		t_vo.job=job;
		return t_vo;
	}
}
/// <summary>
/// Customer level row with two string arrays, need_num and specific_need_num. Each gets its own
/// copied array in clone.
/// </summary>
public class Customer_levelVo
{
	public int level;
	public int min_money;
	public int max_money;
	public int atk;
	public int hp;
	public string[] need_num;
	public string[] specific_need_num;
	public Customer_levelVo clone()
	{
		Customer_levelVo t_vo=new Customer_levelVo();
		t_vo.level=level;
		t_vo.min_money=min_money;
		t_vo.max_money=max_money;
		t_vo.atk=atk;
		t_vo.hp=hp;
		t_vo.need_num=new string[need_num.Length];
		need_num.CopyTo(t_vo.need_num, 0);
		t_vo.specific_need_num=new string[specific_need_num.Length];
		specific_need_num.CopyTo(t_vo.specific_need_num, 0);
		return t_vo;
	}
}
/// <summary>
/// Need row. need_building is the only array and gets a separate copy; weight and the other ints
/// are assigned directly.
/// </summary>
public class Customer_needVo
{
	public int ID;
	public string need_name;
	public int need_lv;
	public int need_icon;
	public string[] need_building;
	public int weight;
	public Customer_needVo clone()
	{
		Customer_needVo t_vo=new Customer_needVo();
		t_vo.ID=ID;
		t_vo.need_name=need_name;
		t_vo.need_lv=need_lv;
		t_vo.need_icon=need_icon;
		t_vo.need_building=new string[need_building.Length];
		need_building.CopyTo(t_vo.need_building, 0);
		t_vo.weight=weight;
		return t_vo;
	}
}
/// <summary>
/// Seat tier row, fetched by getBuildData through getCustomerSeatVo with the saved customerLv.
/// Field names such as unlock_levek are kept exactly as written, since the field name is what code
/// refers to.
/// </summary>
public class Customer_seatVo
{
	public int customer_seat_lv;
	public int customer_num;
	public int unlock_levek;
	public int cost;
	public int exp;
	public Customer_seatVo clone()
	{
		Customer_seatVo t_vo=new Customer_seatVo();
		t_vo.customer_seat_lv=customer_seat_lv;
		t_vo.customer_num=customer_num;
		t_vo.unlock_levek=unlock_levek;
		t_vo.cost=cost;
		t_vo.exp=exp;
		return t_vo;
	}
}
/// <summary>
/// Item row with three string arrays: item_effect, job_need and race_priority. clone copies each
/// one separately, so all three must be non-null.
/// </summary>
public class ItemVo
{
	public int ID;
	public string item_name;
	public string item_icon;
	public int base_sale_price;
	public int base_sale_exp;
	public string[] item_effect;
	public int bind_need_id;
	public string[] job_need;
	public string[] race_priority;
	public int timer_para;
	public string item_des;
	public ItemVo clone()
	{
		ItemVo t_vo=new ItemVo();
		t_vo.ID=ID;
		t_vo.item_name=item_name;
		t_vo.item_icon=item_icon;
		t_vo.base_sale_price=base_sale_price;
		t_vo.base_sale_exp=base_sale_exp;
		t_vo.item_effect=new string[item_effect.Length];
		item_effect.CopyTo(t_vo.item_effect, 0);
		t_vo.bind_need_id=bind_need_id;
		t_vo.job_need=new string[job_need.Length];
		job_need.CopyTo(t_vo.job_need, 0);
		t_vo.race_priority=new string[race_priority.Length];
		race_priority.CopyTo(t_vo.race_priority, 0);
		t_vo.timer_para=timer_para;
		t_vo.item_des=item_des;
		return t_vo;
	}
}
/// <summary>
/// Per-level item row of four ints. Its clone has no arrays and so no null precondition.
/// </summary>
public class Item_levelVo
{
	public int item_level;
	public int item_sale_price;
	public int item_sale_exp;
	public int made_timer;
	public Item_levelVo clone()
	{
		Item_levelVo t_vo=new Item_levelVo();
		t_vo.item_level=item_level;
		t_vo.item_sale_price=item_sale_price;
		t_vo.item_sale_exp=item_sale_exp;
		t_vo.made_timer=made_timer;
		return t_vo;
	}
}
/// <summary>
/// Monster row whose fields are all ints and strings. Its clone is assignment only.
/// </summary>
public class MonsterVo
{
	public int ID;
	public string monster_name;
	public int belongTo;
	public string monster_icon;
	public string monster_avatar;
	public int timer_para;
	public int atk;
	public int hp;
	public int reward_exp;
	public int atk_para;
	public int hp_para;
	public string des;
	public MonsterVo clone()
	{
		MonsterVo t_vo=new MonsterVo();
		t_vo.ID=ID;
		t_vo.monster_name=monster_name;
		t_vo.belongTo=belongTo;
		t_vo.monster_icon=monster_icon;
		t_vo.monster_avatar=monster_avatar;
		t_vo.timer_para=timer_para;
		t_vo.atk=atk;
		t_vo.hp=hp;
		t_vo.reward_exp=reward_exp;
		t_vo.atk_para=atk_para;
		t_vo.hp_para=hp_para;
		t_vo.des=des;
		return t_vo;
	}
}
/// <summary>
/// Here unlock_fun is a single int, unlike the string[] unlock_fun of Building_levelVo, so this
/// clone copies it by assignment. Only free_staff and dungeon_pro get new arrays.
/// </summary>
public class Player_levelVo
{
	public int player_level;
	public int Standard;
	public int need_popularity;
	public int diamon_reward;
	public int energy_reward;
	public int vilage_count;
	public int unlock_fun;
	public string[] free_staff;
	public string[] dungeon_pro;
	public int dia_id;
	public Player_levelVo clone()
	{
		Player_levelVo t_vo=new Player_levelVo();
		t_vo.player_level=player_level;
		t_vo.Standard=Standard;
		t_vo.need_popularity=need_popularity;
		t_vo.diamon_reward=diamon_reward;
		t_vo.energy_reward=energy_reward;
		t_vo.vilage_count=vilage_count;
		t_vo.unlock_fun=unlock_fun;
		t_vo.free_staff=new string[free_staff.Length];
		free_staff.CopyTo(t_vo.free_staff, 0);
		t_vo.dungeon_pro=new string[dungeon_pro.Length];
		dungeon_pro.CopyTo(t_vo.dungeon_pro, 0);
		t_vo.dia_id=dia_id;
		return t_vo;
	}
}
/// <summary>
/// Shelf tier row. ShelvesVo and Shelves_numberVo share shelves_num, unlock_Level, cost and exp;
/// ShelvesVo adds the shelves_lv level.
/// </summary>
public class ShelvesVo
{
	public int shelves_lv;
	public int shelves_num;
	public int unlock_Level;
	public int cost;
	public int exp;
	public ShelvesVo clone()
	{
		ShelvesVo t_vo=new ShelvesVo();
		t_vo.shelves_lv=shelves_lv;
		t_vo.shelves_num=shelves_num;
		t_vo.unlock_Level=unlock_Level;
		t_vo.cost=cost;
		t_vo.exp=exp;
		return t_vo;
	}
}
public class Shelves_numberVo
{
	public int shelves_num;
	public int unlock_Level;
	public int cost;
	public int exp;
	public Shelves_numberVo clone()
	{
		Shelves_numberVo t_vo=new Shelves_numberVo();
		t_vo.shelves_num=shelves_num;
		t_vo.unlock_Level=unlock_Level;
		t_vo.cost=cost;
		t_vo.exp=exp;
		return t_vo;
	}
}
/// <summary>
/// Tier row of four ints. speical_num keeps the spelling the code uses.
/// </summary>
public class Special_skillVo
{
	public int special_skill_lv;
	public int speical_num;
	public int cost;
	public int exp;
	public Special_skillVo clone()
	{
		Special_skillVo t_vo=new Special_skillVo();
		t_vo.special_skill_lv=special_skill_lv;
		t_vo.speical_num=speical_num;
		t_vo.cost=cost;
		t_vo.exp=exp;
		return t_vo;
	}
}
/// <summary>
/// Tier row with the same shape as ShelvesVo: a level, a count, unlock_Level, cost and exp.
/// </summary>
public class SpoilsVo
{
	public int spoils_lv;
	public int spoils_num;
	public int unlock_Level;
	public int cost;
	public int exp;
	public SpoilsVo clone()
	{
		SpoilsVo t_vo=new SpoilsVo();
		t_vo.spoils_lv=spoils_lv;
		t_vo.spoils_num=spoils_num;
		t_vo.unlock_Level=unlock_Level;
		t_vo.cost=cost;
		t_vo.exp=exp;
		return t_vo;
	}
}
/// <summary>
/// Staff definition row with two array fields, belong and skill. Each gets its own copy in clone.
/// </summary>
public class StaffVo
{
	public int ID;
	public string staff_name;
	public string staff_icon;
	public int quality;
	public string[] belong;
	public int belong_drop;
	public string[] skill;
	public int passive_skill;
	public int unlock;
	public int buy_price;
	public string des;
	public StaffVo clone()
	{
		StaffVo t_vo=new StaffVo();
		t_vo.ID=ID;
		t_vo.staff_name=staff_name;
		t_vo.staff_icon=staff_icon;
		t_vo.quality=quality;
		t_vo.belong=new string[belong.Length];
		belong.CopyTo(t_vo.belong, 0);
		t_vo.belong_drop=belong_drop;
		t_vo.skill=new string[skill.Length];
		skill.CopyTo(t_vo.skill, 0);
		t_vo.passive_skill=passive_skill;
		t_vo.unlock=unlock;
		t_vo.buy_price=buy_price;
		t_vo.des=des;
		return t_vo;
	}
}
/// <summary>
/// Staff level row of six ints, cloned by plain assignment.
/// </summary>
public class Staff_levelVo
{
	public int level;
	public int staff_quality;
	public int exp;
	public int exp_reward;
	public int diamon_reward;
	public int skill_reward;
	public Staff_levelVo clone()
	{
		Staff_levelVo t_vo=new Staff_levelVo();
		t_vo.level=level;
		t_vo.staff_quality=staff_quality;
		t_vo.exp=exp;
		t_vo.exp_reward=exp_reward;
		t_vo.diamon_reward=diamon_reward;
		t_vo.skill_reward=skill_reward;
		return t_vo;
	}
}
/// <summary>
/// Staff seat tier row, obtained by getBuildData through getStaffSeatVo from the saved staffLv.
/// </summary>
public class Staff_seatVo
{
	public int staff_seat_lv;
	public int staff_num;
	public int cost;
	public int exp;
	public Staff_seatVo clone()
	{
		Staff_seatVo t_vo=new Staff_seatVo();
		t_vo.staff_seat_lv=staff_seat_lv;
		t_vo.staff_num=staff_num;
		t_vo.cost=cost;
		t_vo.exp=exp;
		return t_vo;
	}
}
/// <summary>
/// Four-int row pairing a buy_count and staff_quality with a cost. Its clone has no arrays.
/// </summary>
public class Staff_skill_pointVo
{
	public int ID;
	public int buy_count;
	public int staff_quality;
	public int cost;
	public Staff_skill_pointVo clone()
	{
		Staff_skill_pointVo t_vo=new Staff_skill_pointVo();
		t_vo.ID=ID;
		t_vo.buy_count=buy_count;
		t_vo.staff_quality=staff_quality;
		t_vo.cost=cost;
		return t_vo;
	}
}
