using UnityEngine;

/**状态界面：由主界面持有*/
public class StatusDialog : BaseDialog
{
}
