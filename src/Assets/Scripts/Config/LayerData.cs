/**地图的三层（mainCtn本地坐标，单位米，地图20x44.74）：层间的y分界和通道点*/
public class LayerData
{
    /// <summary>
    /// The two dividing y values split the 44.74-unit map height into bands of 15, 15 and 14.74.
    /// </summary>
    public const float layer1_2 = 15f;
    public const float layer2_3 = 30f;

    public static readonly Point layer1_sc = new Point(10f, 13f);//一层楼梯口，也是传送点
    public static readonly Point layer2_ze = new Point(10f, 17f);//二层楼梯口
    public static readonly Point layer3_sc = new Point(10f, 32f);//三层传送点
}
