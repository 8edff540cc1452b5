/// <summary>
/// Float x/y pair; compare tests both coordinates for exact equality.
/// </summary>
public class Point
{
    public float x;
    public float y;

    public Point()
    {
    }

    public Point(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public bool compare(Point p)
    {
        return x == p.x && y == p.y;
    }
}
