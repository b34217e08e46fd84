/*
 * Mobile extension of IFacebook adding a settable share dialog mode, app invites built from a link
 * and a preview image, and deferred app link fetching.
 */
using System;

namespace Facebook.Unity.Mobile
{
    internal interface IMobileFacebook : IFacebook
    {
        ShareDialogMode ShareDialogMode { get; set; }

        void AppInvite(
                 Uri appLinkUrl,
                 Uri previewImageUrl,
                 FacebookDelegate<IAppInviteResult>
    callback);

        void FetchDeferredAppLink(FacebookDelegate<IAppLinkResult> callback);
    }
}
