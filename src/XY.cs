/// <summary>
/// 格子坐标
/// </summary>
public class XY
{
    public int x;
    public int y;

    public XY(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
