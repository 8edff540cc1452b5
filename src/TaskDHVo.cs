/// <summary>
/// Holds a record of two IDs, a role id, a role name and a text, and clone copies all five fields
/// into a new object.
/// </summary>
public class TaskDHVo {
	public int ID;
	public int next;
	public int role_id;
	public string role_name;
	public string dia_content;

	public TaskDHVo clone(){
		TaskDHVo cloneObj = new TaskDHVo ();
		cloneObj.ID = this.ID;
		cloneObj.next = this.next;
		cloneObj.role_id = this.role_id;
		cloneObj.role_name = this.role_name;
		cloneObj.dia_content = this.dia_content;
		return cloneObj;
	}
}
