/**引导任务条件id（task_condition.condition_id）*/
public class YDTASK
{
    public const int Create_item = 10;//掉落页生产
    public const int Create_item_3 = 21;//掉落页再次生产
}
