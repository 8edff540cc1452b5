/**任务条件类型（task_condition.condition）*/
public class TaskType
{
    /// <summary>
    /// Each constant's value is the number in its name. Code that compares against these fields
    /// matches the raw condition value from the table named in the class comment. Changing a value
    /// changes which condition rows match wherever the constant is used.
    /// </summary>
    public const int type_2 = 2;
    public const int type_3 = 3;
    public const int type_4 = 4;
    public const int type_5 = 5;
    public const int type_6 = 6;
    public const int type_7 = 7;
    public const int type_8 = 8;
    public const int type_9 = 9;
    public const int type_10 = 10;
    public const int type_11 = 11;
    public const int type_12 = 12;
    public const int type_13 = 13;
    public const int type_14 = 14;
    public const int type_15 = 15;
    public const int type_16 = 16;
    public const int type_17 = 17;
    public const int type_18 = 18;
    public const int type_19 = 19;
    public const int type_20 = 20;
    public const int type_21 = 21;
    public const int type_22 = 22;
    public const int type_23 = 23;
    public const int type_24 = 24;
    public const int type_25 = 25;
    public const int type_26 = 26;
    public const int type_27 = 27;
    public const int type_28 = 28;
    public const int type_29 = 29;
    public const int type_31 = 31;
    public const int type_32 = 32;
    public const int type_34 = 34;
    public const int type_35 = 35;
    public const int type_37 = 37;
}
