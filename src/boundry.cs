/// <summary>
/// The rectangle a striker or the puck may move in: top and bottom y, left and right x.
/// </summary>
public class boundry
{
	public float Up, Down, Left, Right;

	public boundry(float up, float down, float left, float right)
	{
		Up = up;
		Down = down;
		Left = left;
		Right = right;
	}
}
