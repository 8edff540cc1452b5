using UnityEngine;

/**状态界面：主界面持有它，界面内容不在这些脚本之中*/
public class StatusDialog : BaseDialog
{
}
