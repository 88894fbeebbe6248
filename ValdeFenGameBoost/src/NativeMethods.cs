/*
 * Declares the native entry points of the GameBoost core, each one twice: once bound to the
 * GameBoostCore library and once to "__Internal", which Unity resolves against code linked into
 * the player executable. Both declarations of a pair share one EntryPoint, so they reach the same
 * native symbol and differ only in where the runtime looks for it. NativeMethodsHelperShared and
 * NativeMethodsHelperInternal each forward to one half of every pair, and NativeMethodsHelper
 * picks which of the two is used.
 */
using System;
using System.Runtime.InteropServices;

namespace ValdeFen.GameBoost
{
    /// <summary>
    /// Nothing here checks the platform, so calling the wrong half of a pair fails when the runtime
    /// first tries to bind it, typically with DllNotFoundException or EntryPointNotFoundException.
    /// </summary>
    static class NativeMethods
    {
        /// <summary>
        /// Library name for every _Shared declaration; it names a separately loaded library rather
        /// than code inside the player binary.
        /// </summary>
        const string GameBoostDllShared = "GameBoostCore";
        /// <summary>
        /// "__Internal" makes Unity look the symbol up in the running executable itself instead of
        /// in a separate library file.
        /// </summary>
        const string GameBoostDllInternal = "__Internal";


        //We must call this to ensure that this library is linked in iOS and tvOS "Internal"
        #region GameBoostCore NoOps
        [DllImport(GameBoostDllShared, EntryPoint = "GameBoost_NOP")]
        internal static extern void GameBoost_NOP_Shared();
        [DllImport(GameBoostDllInternal, EntryPoint = "GameBoost_NOP")]
        internal static extern void GameBoost_NOP();
        #endregion


        #region GameBoost Unity Internal Manager and Message Callbacks
        /// <summary>
        /// Returns a raw pointer into native memory; the marshaller neither reads nor releases it,
        /// so converting it and any freeing are left to the caller.
        /// </summary>
        [DllImport(GameBoostDllShared, EntryPoint = "GameBoost_Unity_GetMessage")]
        internal static extern System.IntPtr GameBoost_Unity_GetMessage_Shared();
        [DllImport(GameBoostDllInternal, EntryPoint = "GameBoost_Unity_GetMessage")]
        internal static extern System.IntPtr GameBoost_Unity_GetMessage();
        #endregion


        #region InGameMessaging
        /// <summary>
        /// The length is passed as its own argument rather than derived by the marshaller, so the
        /// native side gets whatever value the caller supplies.
        /// </summary>
        [DllImport(GameBoostDllShared, EntryPoint = "GameBoost_InGameMessaging_GetMessageForEvent")]
        internal static extern System.IntPtr GameBoost_InGameMessaging_GetMessageForEvent_Shared(string Event, int Length);
        [DllImport(GameBoostDllInternal, EntryPoint = "GameBoost_InGameMessaging_GetMessageForEvent")]
        internal static extern System.IntPtr GameBoost_InGameMessaging_GetMessageForEvent(string Event, int Length);

        /// <summary>
        /// Returns a pointer to a click result; GameBoost_InGameMessaging_FreeClickResult takes an
        /// IntPtr of this kind and is the only release call declared here.
        /// </summary>
        [DllImport(GameBoostDllShared, EntryPoint = "GameBoost_InGameMessaging_NotifyImageClicked")]
        internal static extern System.IntPtr GameBoost_InGameMessaging_NotifyImageClicked_Shared(int ImageIndex, int ImageX, int ImageY);
        [DllImport(GameBoostDllInternal, EntryPoint = "GameBoost_InGameMessaging_NotifyImageClicked")]
        internal static extern System.IntPtr GameBoost_InGameMessaging_NotifyImageClicked(int ImageIndex, int ImageX, int ImageY);

        [DllImport(GameBoostDllShared, EntryPoint = "GameBoost_InGameMessaging_FreeClickResult")]
        internal static extern int GameBoost_InGameMessaging_FreeClickResult_Shared(System.IntPtr clickResult);
        [DllImport(GameBoostDllInternal, EntryPoint = "GameBoost_InGameMessaging_FreeClickResult")]
        internal static extern int GameBoost_InGameMessaging_FreeClickResult(System.IntPtr clickResult);

        [DllImport(GameBoostDllShared, EntryPoint = "GameBoost_InGameMessaging_NotifyMessageClosed")]
        internal static extern int GameBoost_InGameMessaging_NotifyMessageClosed_Shared();
        [DllImport(GameBoostDllInternal, EntryPoint = "GameBoost_InGameMessaging_NotifyMessageClosed")]
        internal static extern int GameBoost_InGameMessaging_NotifyMessageClosed();
        #endregion


        #region GameBoost Unity Internal Manager
        /// <summary>
        /// The int results of these calls go straight back to callers; no declaration here
        /// interprets them.
        /// </summary>
        [DllImport(GameBoostDllShared, EntryPoint = "GameBoost_Unity_EndSession")]
        internal static extern int GameBoost_Unity_EndSession_Shared();

        [DllImport(GameBoostDllInternal, EntryPoint = "GameBoost_Unity_EndSession")]
        internal static extern int GameBoost_Unity_EndSession();

        [DllImport(GameBoostDllShared, EntryPoint = "GameBoost_Unity_Init")]
        internal static extern int GameBoost_Unity_Init_Shared(int LogToUnity);
        [DllImport(GameBoostDllInternal, EntryPoint = "GameBoost_Unity_Init")]
        internal static extern int GameBoost_Unity_Init(int LogToUnity);

        /// <summary>
        /// The install time travels as a 64-bit long, so it is not truncated on the way to native
        /// code, while width and height are plain ints.
        /// </summary>
        [DllImport(GameBoostDllShared, EntryPoint = "GameBoost_Unity_SetPlatformData")]
        internal static extern int GameBoost_Unity_SetPlatformData_Shared(
           string OSVersion, int OSVersionLength, string store, int storeLength,
           long installTimeUnixTimestamp, int WidthPixels, int HeightPixels, string currentAppVersion, int currentAppVersionLength);
        [DllImport(GameBoostDllInternal, EntryPoint = "GameBoost_Unity_SetPlatformData")]
        internal static extern int GameBoost_Unity_SetPlatformData(
           string OSVersion, int OSVersionLength, string store, int storeLength,
           long installTimeUnixTimestamp, int WidthPixels, int HeightPixels, string currentAppVersion, int currentAppVersionLength);


        /// <summary>
        /// Each of the five strings carries its own length argument, and the time zone offset is a
        /// plain int.
        /// </summary>
        [DllImport(GameBoostDllShared, EntryPoint = "GameBoost_Unity_BeginSession")]
        internal static extern int GameBoost_Unity_BeginSession_Shared(string directory, int directoryLength, string SKU, int SKULength, string wtAppID, int wtAppIdLength, string overrideLanguage, int overrideLanguageLength, string overrideCountry, int overrideCountryLength, int timeZoneMs);
        [DllImport(GameBoostDllInternal, EntryPoint = "GameBoost_Unity_BeginSession")]
        internal static extern int GameBoost_Unity_BeginSession(string directory, int directoryLength, string SKU, int SKULength, string wtAppID, int wtAppIdLength, string overrideLanguage, int overrideLanguageLength, string overrideCountry, int overrideCountryLength, int timeZoneMs);

        [DllImport(GameBoostDllShared, EntryPoint = "GameBoost_SetPlatformLanguage")]
        internal static extern int GameBoost_SetPlatformLanguage_Shared(string platformLanguage, int Length);
        [DllImport(GameBoostDllInternal, EntryPoint = "GameBoost_SetPlatformLanguage")]
        internal static extern int GameBoost_SetPlatformLanguage(string platformLanguage, int Length);

        [DllImport(GameBoostDllShared, EntryPoint = "GameBoost_SetPlatformCountry")]
        internal static extern int GameBoost_SetPlatformCountry_Shared(string country, int Length);
        [DllImport(GameBoostDllInternal, EntryPoint = "GameBoost_SetPlatformCountry")]
        internal static extern int GameBoost_SetPlatformCountry(string country, int Length);

        [DllImport(GameBoostDllShared, EntryPoint = "GameBoost_SetPlatformTimeZoneMs")]
        internal static extern int GameBoost_SetPlatformTimeZoneMs_Shared(int TimeZoneMs);
        [DllImport(GameBoostDllInternal, EntryPoint = "GameBoost_SetPlatformTimeZoneMs")]
        internal static extern int GameBoost_SetPlatformTimeZoneMs(int TimeZoneMs);
        #endregion
    } //end class NativeMethods
} //end namespace
