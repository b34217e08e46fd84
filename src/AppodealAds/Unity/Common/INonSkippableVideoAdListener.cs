/*
 * Callback contract for a non-skippable video ad's lifecycle, from load through close; the close
 * callback also receives a finished flag.
 */
namespace AppodealAds.Unity.Common
{
	public interface INonSkippableVideoAdListener
	{
		void onNonSkippableVideoLoaded();
		void onNonSkippableVideoFailedToLoad();                                   
		void onNonSkippableVideoShown();                                          
		void onNonSkippableVideoFinished();                                       
		void onNonSkippableVideoClosed(bool finished);
	}
}
