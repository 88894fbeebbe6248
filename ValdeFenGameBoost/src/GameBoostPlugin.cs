using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace ValdeFen.GameBoost
{
	/// <summary>
	/// Class that provides the public API for the Game Boost SDK.
	/// Call Instance to get a reference object that will route API calls to the plugin.
	/// </summary>
	public class GameBoostPlugin
	{
		/// <summary>
		/// Thrown by HandleResultCode for any nonzero code that has no more specific .NET exception
		/// mapped; the message is the enum name, or the bare number when the code is not a declared
		/// member.
		/// </summary>
		public class GameBoostException : Exception
		{
			public GameBoostException(ResultCode resultCode) : base(resultCode.ToString())
			{
				ResultCode = resultCode;
			}
			private ResultCode ResultCode { set; get; }
		}

		/// <summary>
		/// Pack = 1 and field order must match the native layout exactly, because PtrToStructure
		/// copies raw bytes from the pointer the native library returns.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct InGameMessagingMessage
		{
			/// <summary>
			/// Points to imageCount contiguous InGameMessagingMessageImage records, read by
			/// stepping Marshal.SizeOf of that struct per index.
			/// </summary>
			public System.IntPtr	images;
			public int				imageCount;
		};

		/// <summary>
		/// Read as an element of a packed native array, so adding, removing or reordering fields
		/// changes the stride and misreads every image after the first.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct InGameMessagingMessageImage
		{
			public int					width;
			public int					height;
			/// <summary>
			/// Packed as alpha in bits 24-31, then red, green and blue; an alpha of 0 means no
			/// backdrop is drawn.
			/// </summary>
			public int					backdropColorARGB;
			[MarshalAs(UnmanagedType.LPStr)]
			public string				filename;
			public int					filenameLength;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct InGameMessagingClickResult
		{
			public int resultCode;
			[MarshalAs(UnmanagedType.LPStr)]
			public string		action;
			public int			actionLength;
			[MarshalAs(UnmanagedType.LPStr)]
			public string		data;
			public int			dataLength;
		};

		/// <summary>
		/// Values are fixed by the native library and grouped in numeric ranges (for example 65537,
		/// 69633, 163841, 196609); members after an explicit value count up from it, so inserting a
		/// member shifts every later code.
		/// </summary>
		public enum ResultCode
		{
			Success = 0,
			UnknownError,
			UnknownServerError,
			InvalidAuth,
			UsernameAlreadyRegistered,
			InvalidServerResponse,
			InvalidRequest,
			OutOfRange = 7,
			NullArgument,
			InvalidArgument,
			BadString,
			NotBegun,
			AlreadyBegun,
			NotAllowed,
			TooMuchData,
			FileAccessError,
			DataAbsent = 65537,
			EmptyCache = 69633,
			NoCacheFile,
			CacheFileError,
			CorruptCache,
			OldCache,
			ServerCorrupt = 73729,
			NoSuchVaultRecord = 131073,
			VaultNotInitialized,
			NoMessage = 163841,
			BadClick,
			UnknownNetworkError = 196609,
			UnknownDNSError,
			HTTPError,
			InvalidAddress,
			InvalidSocket,
			ConnectionAborted,
			ConnectionReset,
			ConnectionRefused,
			HostNotFound,
			NoAddressFound,
			NetworkInterfaceNotFound,
			MalformedHTTPMessage,
			MalformedMultipartMessage,
			WebsocketError,
		}

		private static readonly 	object padlock = new object();
		private static bool 		initializedPlatformSupported = false;
		private static bool 		platformSupported = false;
		private static GameBoostPlugin _singleton;
		private GameBoostCallbackHandler _callbackHandler;

		public static bool PlatformSupported
		{
			get
			{
				// Probed once and cached, so a failed load is logged a single time and every later
				// API call then returns early without touching native code.
				if (!initializedPlatformSupported)
				{
					try
					{
						// A no-op native call whose only job is to throw if the library cannot be
						// loaded or lacks its entry points.
						NativeMethodsHelper.Instance.GameBoost_NOP();
						platformSupported = true;
					}
					catch (Exception e)
					{
						Debug.LogError("Platform not supported or GameBoost Dll not found. Disabling C# support for GameBoost: " + e.ToString());
					}
					initializedPlatformSupported = true;
				}
				return platformSupported;
			}
		}

		public static GameBoostPlugin Instance
		{
			get
			{
				// The lock covers only creation; the constructor uses GameObject calls, so
				// Instance is expected to be first touched from the main Unity thread.
				lock (padlock)
				{
					if (_singleton == null)
					{
						_singleton = new GameBoostPlugin();
					}

					return _singleton;
				}
			}
		}

		/// <summary>
		/// Provides access to the callback handler for GameBoost.
		/// All GameBoost events from native code are triggered from the callbackHandler.
		/// </summary>
		public GameBoostCallbackHandler CallbackHandler
		{
			get { return _callbackHandler; }
		}

		private GameBoostPlugin()
		{
			// Reuses an existing handler object so that repeated construction, or a handler placed
			// in the scene, does not produce a second one; DontDestroyOnLoad keeps it alive across
			// scene loads.
			GameObject callbackHandlerGameObject = GameObject.Find("GameBoostCallbackHandler");
			if (callbackHandlerGameObject == null)
			{
				callbackHandlerGameObject = new GameObject("GameBoostCallbackHandler");
				GameObject.DontDestroyOnLoad(callbackHandlerGameObject);
			}
			Component callbackHandlerComponent = callbackHandlerGameObject.GetComponent(typeof (GameBoostCallbackHandler));
			if (callbackHandlerComponent == null)
			{
				callbackHandlerComponent = callbackHandlerGameObject.AddComponent<GameBoostCallbackHandler>();
			}
			_callbackHandler = (GameBoostCallbackHandler)callbackHandlerComponent;
		}

		/// <summary>
		/// Start the Game Boost SDK session.
		/// </summary>
		/// <param name="directory">The directory to use for Game Boost cached files. Use Application.persistentDataPath.</param>
		/// <param name="wtAppID">The ValdeFen App ID for your app.</param>
		/// <param name="SKU">The SKU for your app.</param>
		public void BeginSession(string directory, string wtAppID, string SKU)
		{
			// Empty overrides and -1 for the time zone mean the detected values are used.
			BeginSession(directory, wtAppID, SKU, string.Empty, string.Empty, -1);
		}

		/// <summary>
		/// Start a Game Boost SDK session, overriding the automatically-detected platform country, language, and time zone -offset.
		/// </summary>
		/// <param name="directory">The directory to use for Game Boost cached files. Use Application.persistentDataPath.</param>
		/// <param name="wtAppID">The ValdeFen App ID for your app.</param>
		/// <param name="SKU">The SKU for your app.</param>
		/// <param name="overrideLanguage">The override for the language of the user (two character code).</param>
		/// <param name="overrideCountry">The override for country of user (two character code).</param>
		/// <param name="overrideTimeZoneMs">The override for the time zone offset. If set to -1, automatically detected time zone offset will be used.</param>
		public void BeginSession(string directory, string wtAppID, string SKU, string overrideLanguage, string overrideCountry, int overrideTimeZoneMs)
		{
			if (!PlatformSupported)
			{
				return;
			}

			// Editor builds pass 1 and player builds 0 to select how the native side makes
			// requests.
			int requestMethod = 0;
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
			{
				requestMethod = 1;
			}

			// Init must precede the platform-data setters and BeginSession, which rely on the
			// native side being initialised.
			NativeMethodsHelper.Instance.GameBoost_Unity_Init(requestMethod);

			// Only desktop and editor builds supply these details from C#; on Android and iOS none
			// of them are sent from here.
			if (Application.platform != RuntimePlatform.Android
				&& Application.platform != RuntimePlatform.IPhonePlayer)
			{
				string platformOSVersion = System.Environment.OSVersion.Version.ToString();
				// Memory size and OpenGL version are always sent as 0 and an empty string from
				// this path.
				long memorysize = 0;
				string openGLVersion = string.Empty;
				int maxVerticalResolution = 0;
				int maxHorizontalResolution = 0;
				// Takes the largest width and height independently, so the pair may not be one
				// real mode: for 1920x1080 and 1600x1200 the result is 1920x1200.
				foreach(Resolution resolution in Screen.resolutions)
				{
					if (maxHorizontalResolution < resolution.width)
						maxHorizontalResolution = resolution.width;
					if (maxVerticalResolution < resolution.height)
						maxVerticalResolution = resolution.height;
				}
				Assembly assembly = Assembly.GetExecutingAssembly();  
				System.Diagnostics.FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(assembly.Location);
				string platformPluginVersion = fvi.FileVersion;
				NativeMethodsHelper.Instance.GameBoost_Unity_SetPlatformData(
					platformOSVersion, platformOSVersion.Length,
					openGLVersion, openGLVersion.Length,
					memorysize,
					maxHorizontalResolution,
					maxVerticalResolution,
					platformPluginVersion, platformPluginVersion.Length
				);

				string platformCountry = string.Empty;
				if (System.Globalization.RegionInfo.CurrentRegion != null)
				{
					platformCountry = System.Globalization.RegionInfo.CurrentRegion.Name;
				}
				// An empty region name falls back to "US", so a country string is always sent.
				if (platformCountry == string.Empty)
				{
					platformCountry = "US";
				}

				// Sent as language plus country, e.g. "en" and "GB" give "en-GB".
				string platformLanguage = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName + "-" + platformCountry;
				// Offset in milliseconds at the current moment, so it includes daylight saving:
				// UTC+5:30 gives 19800000.
				int timezone = (int)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalMilliseconds;

				NativeMethodsHelper.Instance.GameBoost_SetPlatformLanguage(platformLanguage, platformLanguage.Length);
				NativeMethodsHelper.Instance.GameBoost_SetPlatformCountry(platformCountry, platformCountry.Length);
				NativeMethodsHelper.Instance.GameBoost_SetPlatformTimeZoneMs(timezone);
			}

			// Every string is sent with its length, so directory, wtAppID, SKU and both overrides
			// must be non-null or a NullReferenceException is thrown here.
			int resultCode = NativeMethodsHelper.Instance.GameBoost_Unity_BeginSession(directory, directory.Length, wtAppID, wtAppID.Length, SKU, SKU.Length, overrideLanguage, overrideLanguage.Length, overrideCountry, overrideCountry.Length, overrideTimeZoneMs);

			// Extra diagnostics are logged before HandleResultCode turns this code into an
			// IOException.
			if(resultCode == (int)ResultCode.FileAccessError)
			{
				Debug.LogError("Could not write to path " + directory);
				Debug.LogError("Please check the directory you are providing to GameBoostPlugin.Instance.BeginSession.");
				Debug.LogError("It is recommended to use Application.persistentDataPath.");
				if(Application.platform.ToString().Equals("Android"))
				{
					Debug.LogError("But please note, this location may not be writable if you have");
					Debug.LogError("\"Development Build\" checked under Unity's Build Settings for");
					Debug.LogError("Android. Also, in Unity's Player Settings for Android, under");
					Debug.LogError("Other Settings, make sure you do not have Write Access set to");
					Debug.LogError("External (SDCard). Finally, WRITE_EXTERNAL_STORAGE in your manifest");
					Debug.LogError("will cause Unity to use the SD card, but this will fail if there is");
					Debug.LogError("no SD card in the device.");
				}
			}

			// We should poll the callback handler directly after being called in
			// order to catch any session-open-oriented events as soon as possible.
			// One downside to doing so is that locks will be taken by the calling
			// thread (in this case, the main Unity thread). If this is deemed
			// unacceptable by the developer, removing the following line
			// will prevent these locks, but delay processing of the first events.
			CallbackHandler.Update();

			// Runs after the callback poll, so events queued by a failed begin are still delivered
			// before the exception is thrown.
			HandleResultCode(resultCode);
		}

		/// <summary>
		/// End the Game Boost SDK session.
		/// </summary>
		public void EndSession()
		{
			if (!PlatformSupported)
			{
				return;
			}

			int resultCode = NativeMethodsHelper.Instance.GameBoost_Unity_EndSession();

			// We should poll the callback handler directly after being called in
			// order to catch any session-ending-oriented events as soon as possible,
			// which can be critical if the session is about to be restarted with
			// different parameters. One downside to doing so is that locks will be
			// taken by the calling thread (in this case, the main Unity thread).
			// If this is deemed unacceptable by the developer, removing the
			// following line will prevent these locks, but delay processing of
			// some events; the consequences of which may potentially be fatal.
			CallbackHandler.Update();

			HandleResultCode(resultCode);
		}

		/// <summary>
		/// Get the details of the message to show for a given event.
		/// </summary>
		/// <param name="_event">The event being reported.</param>
		/// <returns>The message to show for the given event. Returns null if the
		/// message is known to be registered but not ready, and waiting will make
		/// the message available. Returns a structure with imageCount == 0 if
		/// no message has been registered for the given event.
		/// </returns>
		public GameBoostPlugin.InGameMessagingMessageImage[] InGameMessaging_GetMessageForEvent(string _event)
		{
			if (!PlatformSupported)
			{
				return null;
			}

			// A null event name is passed through with length 0 rather than rejected here.
			IntPtr messagePointer = NativeMethodsHelper.Instance.GameBoost_InGameMessaging_GetMessageForEvent(_event, (_event == null) ? 0 : _event.Length);

			// Zero means the message is registered but not ready; the caller should try again
			// later.
			if (messagePointer == IntPtr.Zero)
			{
				return null;
			}
			else
			{
				GameBoostPlugin.InGameMessagingMessage message = (GameBoostPlugin.InGameMessagingMessage)Marshal.PtrToStructure(messagePointer, typeof(GameBoostPlugin.InGameMessagingMessage));
				// imageCount of 0 yields an empty array, meaning no message is registered for this
				// event.
				GameBoostPlugin.InGameMessagingMessageImage[] images = new GameBoostPlugin.InGameMessagingMessageImage[message.imageCount];
				for (int i = 0; i < message.imageCount; ++i)
				{
					// Address arithmetic uses Int64 so the offset is correct on 64-bit processes.
					IntPtr imagePointer = new IntPtr(message.images.ToInt64() + (Marshal.SizeOf(typeof(GameBoostPlugin.InGameMessagingMessageImage)) * i));
					images[i] = (GameBoostPlugin.InGameMessagingMessageImage)Marshal.PtrToStructure(imagePointer, typeof(GameBoostPlugin.InGameMessagingMessageImage));
				}
				return images;
			}
		}

		/// <summary>
		/// Notify that the player has clicked the given pixel coordinate on the image with the given index
		/// </summary>
		/// <param name="imageIndex">The index of the image of interest. Must be 0 if only calling InGameMessaging_GetMessageForEvent().</param>
		/// <param name="imageX">The X coordinate of the click.</param>
		/// <param name="imageY">The Y coordinate of the click.</param>
		public GameBoostPlugin.InGameMessagingClickResult InGameMessaging_NotifyImageClicked(int imageIndex, int imageX, int imageY)
		{
			// Defaults to InvalidRequest so callers that check resultCode treat an unsupported
			// platform or a null result as no action.
			InGameMessagingClickResult clickResult;
			clickResult.resultCode = (int)ResultCode.InvalidRequest;
			clickResult.action = "";
			clickResult.actionLength = 0;
			clickResult.data = "";
			clickResult.dataLength = 0;

			if (!PlatformSupported)
			{
				return clickResult;
			}

			IntPtr clickResultPointer = NativeMethodsHelper.Instance.GameBoost_InGameMessaging_NotifyImageClicked(imageIndex, imageX, imageY);

			if (clickResultPointer == IntPtr.Zero)
			{
				return clickResult;
			}
			else
			{
				clickResult = (InGameMessagingClickResult)Marshal.PtrToStructure(clickResultPointer, typeof(InGameMessagingClickResult));
				// The struct is copied before the native memory is freed; the order must stay this
				// way round.
				NativeMethodsHelper.Instance.GameBoost_InGameMessaging_FreeClickResult(clickResultPointer);

				HandleResultCode(clickResult.resultCode);
				return clickResult;
			}
		}

		/// <summary>
		/// Notifys the message closed.
		/// </summary>
		public void InGameMessaging_NotifyMessageClosed()
		{
			if (!PlatformSupported)
			{
				return;
			}

			int resultCode = NativeMethodsHelper.Instance.GameBoost_InGameMessaging_NotifyMessageClosed();
			HandleResultCode(resultCode);
		}

		internal static void HandleResultCode(int resultCodeInt)
		{
			// Codes not declared in the enum still cast and fall to the default case.
			ResultCode resultCode = (ResultCode)resultCodeInt;
			if (resultCode != ResultCode.Success)
			{
				switch (resultCode)
				{
					case ResultCode.OutOfRange:					throw new ArgumentOutOfRangeException();
					case ResultCode.NullArgument:				throw new ArgumentNullException();
					case ResultCode.InvalidArgument:			throw new ArgumentException("Invalid argument");
					case ResultCode.BadString:					throw new ArgumentException("Bad string");
					case ResultCode.NotBegun:					throw new InvalidOperationException("Not begun");
					case ResultCode.AlreadyBegun:				throw new InvalidOperationException("Already begun");
					case ResultCode.FileAccessError:			throw new IOException("File access error");
					case ResultCode.CorruptCache:				throw new IOException("Corrupt GameBoost cache");
					case ResultCode.OldCache:					throw new IOException("Old GameBoost cache");
					case ResultCode.NoSuchVaultRecord:			throw new ArgumentException("No such vault record");
					case ResultCode.VaultNotInitialized:		throw new ArgumentException("Vault not initialized");
					case ResultCode.NoMessage:					throw new Exception("A click was submitted, but there is no message being displayed");
					// A click outside any action is not an error, and the result is returned to
					// the caller unchanged.
					case ResultCode.BadClick:					break;
					case ResultCode.UnknownNetworkError:		throw new IOException("Unknown network error");
					case ResultCode.UnknownDNSError:			throw new IOException("Unknown DNS error");
					case ResultCode.HTTPError:					throw new IOException("Unknown HTTP error");
					case ResultCode.InvalidAddress:				throw new IOException("Invalid address");
					case ResultCode.InvalidSocket:				throw new IOException("Invalid socket");
					case ResultCode.ConnectionAborted:			throw new IOException("Connection aborted");
					case ResultCode.ConnectionRefused:			throw new IOException("Connection refused");
					case ResultCode.HostNotFound:				throw new IOException("Host not found");
					case ResultCode.NoAddressFound:				throw new IOException("No address not found");
					case ResultCode.NetworkInterfaceNotFound:	throw new IOException("Network interface not found");
					case ResultCode.MalformedHTTPMessage:		throw new IOException("Malformed HTTP message");
					case ResultCode.MalformedMultipartMessage:	throw new IOException("Malformed HTTP multipart message");
					case ResultCode.WebsocketError:				throw new IOException("Websocket error");
				default:
					throw new GameBoostException(resultCode);
				}
			}
		}
	}
}
