/*
 * Defines a callback that receives an AssetsChangedData value when asset status changes.
 */
using System.Security.Cryptography;

namespace FENRIREL
{
	interface IAssetsStatusChanged
	{
		void OnAssetsStatusChanged(AssetsChangedData changedData);
	}
}
