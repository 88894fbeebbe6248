/*
 * Implements NativeMethodsHelperBase for builds where the GameBoost core is linked into the player
 * executable. Every member passes its arguments unchanged to the NativeMethods declaration bound
 * to "__Internal" and returns that result as is. NativeMethodsHelper creates this class only when
 * Application.platform is RuntimePlatform.IPhonePlayer or RuntimePlatform.XBOX360.
 */
using System;

namespace ValdeFen.GameBoost
{
    /// <summary>
    /// Has no fields; each member's only behaviour is the forwarded native call.
    /// </summary>
    class NativeMethodsHelperInternal : NativeMethodsHelperBase
    {
        /// <summary>
        /// Calling this makes managed code reference the native GameBoost_NOP symbol; nothing else
        /// happens on the managed side.
        /// </summary>
        public void GameBoost_NOP()
        {
            NativeMethods.GameBoost_NOP();
        }

        /// <summary>
        /// The returned pointer passes through untouched; no marshalling into a string or freeing
        /// happens at this layer.
        /// </summary>
        public System.IntPtr GameBoost_Unity_GetMessage()
        {
            return NativeMethods.GameBoost_Unity_GetMessage();
        }

        public System.IntPtr GameBoost_InGameMessaging_GetMessageForEvent(string Event, int Length)
        {
            return NativeMethods.GameBoost_InGameMessaging_GetMessageForEvent(Event, Length);
        }

        public System.IntPtr GameBoost_InGameMessaging_NotifyImageClicked(int ImageIndex, int ImageX, int ImageY)
        {
            return NativeMethods.GameBoost_InGameMessaging_NotifyImageClicked(ImageIndex, ImageX, ImageY);
        }

        public int GameBoost_InGameMessaging_FreeClickResult(System.IntPtr clickResult)
        {
            return NativeMethods.GameBoost_InGameMessaging_FreeClickResult(clickResult);
        }

        public int GameBoost_InGameMessaging_NotifyMessageClosed()
        {
            return NativeMethods.GameBoost_InGameMessaging_NotifyMessageClosed();
        }

        public int GameBoost_Unity_EndSession()
        {
            return NativeMethods.GameBoost_Unity_EndSession();
        }

        public int GameBoost_Unity_Init(int LogToUnity)
        {
            return NativeMethods.GameBoost_Unity_Init(LogToUnity);
        }

        public int GameBoost_Unity_SetPlatformData(
           string OSVersion, int OSVersionLength, string store, int storeLength,
           long installTimeUnixTimestamp, int WidthPixels, int HeightPixels, string currentAppVersion, int currentAppVersionLength)
        {
            return NativeMethods.GameBoost_Unity_SetPlatformData(OSVersion, OSVersionLength, store, storeLength, installTimeUnixTimestamp, WidthPixels, HeightPixels, currentAppVersion, currentAppVersionLength);
        }

        /// <summary>
        /// Arguments are handed over in declared order; reordering parameters here but not in the
        /// extern would send values to the wrong native slots without an error wherever the types
        /// match.
        /// </summary>
        public int GameBoost_Unity_BeginSession(string directory, int directoryLength, string SKU, int SKULength, string wtAppID, int wtAppIdLength, string overrideLanguage, int overrideLanguageLength, string overrideCountry, int overrideCountryLength, int timeZoneMs)
        {
            return NativeMethods.GameBoost_Unity_BeginSession(directory, directoryLength, SKU, SKULength, wtAppID, wtAppIdLength, overrideLanguage, overrideLanguageLength, overrideCountry, overrideCountryLength, timeZoneMs);
        }

        public int GameBoost_SetPlatformLanguage(string platformLanguage, int Length)
        {
         return NativeMethods.GameBoost_SetPlatformLanguage(platformLanguage, Length);
        }

        public int GameBoost_SetPlatformCountry(string country, int Length)
        {
            return NativeMethods.GameBoost_SetPlatformCountry(country, Length);
        }

        public int GameBoost_SetPlatformTimeZoneMs(int TimeZoneMs)
        {
            return NativeMethods.GameBoost_SetPlatformTimeZoneMs(TimeZoneMs);
        }
    } //NativeMethodsHelperInternal
} //end namespace
