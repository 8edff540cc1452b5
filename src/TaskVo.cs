/// <summary>
/// Holds a task's fields. clone copies the ints and gives the clone its own copies of both string
/// arrays, so writing elements of one leaves the other unchanged; it throws if either array is
/// null.
/// </summary>
public class TaskVo {
	public int ID;
	public int misson_type;
	public string[] accpet_con_para;
	public string[] done_con;
	public int reward_exp;


	public TaskVo clone(){
		TaskVo cloneObj = new TaskVo ();
		cloneObj.ID = this.ID;
		cloneObj.misson_type = this.misson_type;
		cloneObj.accpet_con_para = new string[this.accpet_con_para.Length];
		this.accpet_con_para.CopyTo (cloneObj.accpet_con_para, 0);
		cloneObj.done_con = new string[this.done_con.Length];
		this.done_con.CopyTo (cloneObj.done_con, 0);
		cloneObj.reward_exp = this.reward_exp;

		return cloneObj;
	}
}
