[System.Serializable]
public class CallArray
{
	/// <summary>
	/// Lane x values of one spawn pattern: enemy_position steers the spawn point and the gap to the
	/// next pattern, addcall_position gets a CallAddOn each.
	/// </summary>
	public float[] enemy_position;
	public float[] addcall_position;
}
