namespace FENRIREL
{
	/// <summary>
	/// What IAssetsStatusChanged implementers receive when asset status changes; nothing reads a
	/// member of it yet, so it holds none.
	/// </summary>
	class AssetsChangedData
	{
	}
}
