/// <summary>
/// Pairs an integer id with a payload object of any type.
/// </summary>
public class LTEvent
{
	public int id;
	public object data;

	public LTEvent(int id, object data)
	{
		this.id = id;
		this.data = data;
	}
}
