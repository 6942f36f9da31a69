/// <summary>
/// Holds the ship to test and the IsTestSub flag. Clear resets both.
/// </summary>
public class ShipTest
{
	public int ShipToTest;
	public bool IsTestSub;

	public ShipTest()
	{
	}

	public void Clear()
	{
		ShipToTest = 0;
		IsTestSub = false;
	}
}
