/*
 * Holds one task condition record as public fields and offers clone, which returns a copy whose
 * six string arrays are new arrays, so writing to a clone's array slots does not change the
 * source.
 */
using System;
using System.Collections.Generic;

public class TaskCondVo {
	public int ID;
	public int condition_id;
	public int condition;
	public string con_des;
	public string[] link_need;
	public string[] job;
	public string[] race;
	public string[] monster;
	public string[] item;
	public string[] building;
	public int baseVal;
	public int level;
	public int dia_ID;


	/// <summary>
	/// Every one of the six arrays must be non-null, since reading Length on a null array throws.
	/// The ints are copied by value and the strings are immutable, so only the arrays need new
	/// storage.
	/// </summary>
	public TaskCondVo clone(){
		TaskCondVo cloneObj = new TaskCondVo ();
		cloneObj.ID = this.ID;
		cloneObj.condition_id = this.condition_id;
		cloneObj.condition = this.condition;
		cloneObj.con_des = this.con_des;
		// Each array gets a new array of the source's length, filled by CopyTo from index 0; an
		// empty source array gives an empty copy.
		cloneObj.link_need = new string[this.link_need.Length];
		this.link_need.CopyTo (cloneObj.link_need, 0);
		cloneObj.job = new string[this.job.Length];
		this.job.CopyTo (cloneObj.job, 0);
		cloneObj.race = new string[this.race.Length];
		this.race.CopyTo (cloneObj.race, 0);
		cloneObj.monster = new string[this.monster.Length];
		this.monster.CopyTo (cloneObj.monster, 0);
		cloneObj.item = new string[this.item.Length];
		this.item.CopyTo (cloneObj.item, 0);
		cloneObj.building = new string[this.building.Length];
		this.building.CopyTo (cloneObj.building, 0);
		cloneObj.baseVal = this.baseVal;
		cloneObj.level = this.level;
		cloneObj.dia_ID = this.dia_ID;

		return cloneObj;
	}
}
