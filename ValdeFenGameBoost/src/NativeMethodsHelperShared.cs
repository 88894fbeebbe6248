/*
 * Implements NativeMethodsHelperBase for platforms that load the GameBoost core as the separate
 * GameBoostCore library. Each member passes its arguments unchanged to the matching _Shared
 * declaration in NativeMethods and returns that result directly. NativeMethodsHelper uses it on
 * every platform other than RuntimePlatform.IPhonePlayer and RuntimePlatform.XBOX360, including
 * the editor.
 */
using System;

namespace ValdeFen.GameBoost
{
    class NativeMethodsHelperShared : NativeMethodsHelperBase
    {
        /// <summary>
        /// The library is bound on the first call into a _Shared member, so this is an early point
        /// at which a missing GameBoostCore shows up as an exception.
        /// </summary>
        public void GameBoost_NOP()
        {
            NativeMethods.GameBoost_NOP_Shared();
        }

        /// <summary>
        /// Returns the native pointer as received; reading and releasing it stays with the caller.
        /// </summary>
        public System.IntPtr GameBoost_Unity_GetMessage()
        {
            return NativeMethods.GameBoost_Unity_GetMessage_Shared();
        }

        public System.IntPtr GameBoost_InGameMessaging_GetMessageForEvent(string Event, int Length)
        {
            return NativeMethods.GameBoost_InGameMessaging_GetMessageForEvent_Shared(Event, Length);
        }

        /// <summary>
        /// The image index and coordinates are forwarded as plain ints with no range check here.
        /// </summary>
        public System.IntPtr GameBoost_InGameMessaging_NotifyImageClicked(int ImageIndex, int ImageX, int ImageY)
        {
            return NativeMethods.GameBoost_InGameMessaging_NotifyImageClicked_Shared(ImageIndex, ImageX, ImageY);
        }

        public int GameBoost_InGameMessaging_FreeClickResult(System.IntPtr clickResult)
        {
            return NativeMethods.GameBoost_InGameMessaging_FreeClickResult_Shared(clickResult);
        }

        public int GameBoost_InGameMessaging_NotifyMessageClosed()
        {
            return NativeMethods.GameBoost_InGameMessaging_NotifyMessageClosed_Shared();
        }

        public int GameBoost_Unity_EndSession()
        {
            return NativeMethods.GameBoost_Unity_EndSession_Shared();
        }

        public int GameBoost_Unity_Init(int LogToUnity)
        {
            return NativeMethods.GameBoost_Unity_Init_Shared(LogToUnity);
        }

        /// <summary>
        /// Lengths travel beside their strings and are not recomputed here, so the caller's values
        /// reach native code exactly as given.
        /// </summary>
        public int GameBoost_Unity_SetPlatformData(
           string OSVersion, int OSVersionLength, string store, int storeLength,
           long installTimeUnixTimestamp, int WidthPixels, int HeightPixels, string currentAppVersion, int currentAppVersionLength)
        {
            return NativeMethods.GameBoost_Unity_SetPlatformData_Shared(OSVersion, OSVersionLength, store, storeLength, installTimeUnixTimestamp, WidthPixels, HeightPixels, currentAppVersion, currentAppVersionLength);
        }

        public int GameBoost_Unity_BeginSession(string directory, int directoryLength, string SKU, int SKULength, string wtAppID, int wtAppIdLength, string overrideLanguage, int overrideLanguageLength, string overrideCountry, int overrideCountryLength, int timeZoneMs)
        {
            return NativeMethods.GameBoost_Unity_BeginSession_Shared(directory, directoryLength, SKU, SKULength, wtAppID, wtAppIdLength, overrideLanguage, overrideLanguageLength, overrideCountry, overrideCountryLength, timeZoneMs);
        }

        public int GameBoost_SetPlatformLanguage(string platformLanguage, int Length)
        {
         return NativeMethods.GameBoost_SetPlatformLanguage_Shared(platformLanguage, Length);
        }

        public int GameBoost_SetPlatformCountry(string country, int Length)
        {
            return NativeMethods.GameBoost_SetPlatformCountry_Shared(country, Length);
        }

        /// <summary>
        /// Like every member of this class, this is a one-line forwarder; a change to a native
        /// signature has to be made in NativeMethods, NativeMethodsHelperBase and both
        /// implementations together.
        /// </summary>
        public int GameBoost_SetPlatformTimeZoneMs(int TimeZoneMs)
        {
            return NativeMethods.GameBoost_SetPlatformTimeZoneMs_Shared(TimeZoneMs);
        }
} //NativeMethodsHelperShared
} //end namespace
