/*
 * Lists the native GameBoost calls that callers make without knowing which library backs them.
 * NativeMethodsHelperInternal and NativeMethodsHelperShared implement it by forwarding to the
 * matching NativeMethods declarations, and NativeMethodsHelper.Instance returns one of them.
 */
using System;

namespace ValdeFen.GameBoost
{
    /// <summary>
    /// Members mirror the NativeMethods signatures exactly, so a new native call needs a member
    /// here plus a forwarder in both implementations, or those classes will not compile.
    /// </summary>
    interface NativeMethodsHelperBase
    {

        #region GameBoostCore NoOps
        void GameBoost_NOP();
        #endregion

        #region GameBoost Unity Internal Manager and Message Callbacks
        IntPtr GameBoost_Unity_GetMessage();
        #endregion

        #region InGameMessaging
        IntPtr GameBoost_InGameMessaging_GetMessageForEvent(string Event, int Length);
        IntPtr GameBoost_InGameMessaging_NotifyImageClicked(int ImageIndex, int ImageX, int ImageY);
        int GameBoost_InGameMessaging_FreeClickResult(System.IntPtr clickResult);
        int GameBoost_InGameMessaging_NotifyMessageClosed();
        #endregion

        #region GameBoost Unity Internal Manager
        int GameBoost_Unity_EndSession();

        int GameBoost_Unity_Init(int LogToUnity);

        int GameBoost_Unity_SetPlatformData(
           string OSVersion, int OSVersionLength, string store, int storeLength,
           long installTimeUnixTimestamp, int WidthPixels, int HeightPixels, string currentAppVersion, int currentAppVersionLength);

        int GameBoost_Unity_BeginSession(string directory, int directoryLength, string SKU, int SKULength, string wtAppID, int wtAppIdLength, string overrideLanguage, int overrideLanguageLength, string overrideCountry, int overrideCountryLength, int timeZoneMs);

        int GameBoost_SetPlatformLanguage(string platformLanguage, int Length);

        int GameBoost_SetPlatformCountry(string country, int Length);

        int GameBoost_SetPlatformTimeZoneMs(int TimeZoneMs);
        #endregion

    }
}
