/// <summary>
/// Plain holder pairing an asset amount with its asset code.
/// </summary>
public class MyassetItemData
{
	public double AssetValue{ get; set; }
	public string AssetCode{ get; set; }
}
