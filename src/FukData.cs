/// <summary>
/// Holds no data and has only a public parameterless constructor.
/// </summary>
public class FukData
{
	public FukData() { }
}
