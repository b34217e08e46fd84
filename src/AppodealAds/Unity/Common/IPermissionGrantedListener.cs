/*
 * Callback contract that receives the integer results of two permission requests.
 */
namespace AppodealAds.Unity.Common
{
	public interface IPermissionGrantedListener
	{
		void writeExternalStorageResponse(int result);
        void accessCoarseLocationResponse(int result);
	}
}
