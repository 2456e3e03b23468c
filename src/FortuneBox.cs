public partial class FortuneBox   {

	/// <summary>
	/// Plain public fields with no validation, so any value can be assigned.
	/// </summary>
	public int index;
	public bool canBuy;
	public int gold;
}
