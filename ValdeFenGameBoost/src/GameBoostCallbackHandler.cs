/*
 * Drains the callbacks that the native GameBoost library queues and dispatches each by name.
 * Update pulls pointers from GameBoost_Unity_GetMessage until it returns zero, copies each into a
 * GameBoostUnityMessage and calls the IGameBoostCallbackHandler method it names with its JSON
 * text. The secure-config and message-closing handlers parse that text and raise events; the rest
 * only log it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using MiniJSON;

namespace ValdeFen.GameBoost
{
	/// <summary>
	/// One callback queued by the native library, packed as InGameMessagingClickResult is: the name
	/// of the IGameBoostCallbackHandler method to call, then the JSON text to call it with.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GameBoostUnityMessage
	{
		/// <summary>
		/// Both LPStr fields are read as pointers to null-terminated strings; with Pack = 1 the
		/// layout must match the native struct field for field.
		/// </summary>
		[MarshalAs(UnmanagedType.LPStr)]
		public string		callback;
		public int			callbackLength;
		[MarshalAs(UnmanagedType.LPStr)]
		public string		json;
		public int			jsonLength;
	};

	/// <summary>
	/// Takes the callbacks that the native library queues and raises the events that the game
	/// listens to; the others are logged.
	/// </summary>
	public class GameBoostCallbackHandler : MonoBehaviour, IGameBoostCallbackHandler
	{
		/// <summary>
		/// Gets whether the configs came from the network rather than the cache, and each config
		/// name with its string value.
		/// </summary>
		public event Action<bool, Dictionary<string, string>> SecureConfigsFoundEvent;
		/// <summary>
		/// Gets the same network flag and the failure's numeric result code.
		/// </summary>
		public event Action<bool, int> SecureConfigErrorEvent;
		public event Action InGameMessagingMessageClosingEvent;

		/// <summary>
		/// Called each frame, and by GameBoostPlugin after BeginSession and EndSession.
		/// </summary>
		public void Update()
		{
			if (!GameBoostPlugin.PlatformSupported)
			{
				return;
			}
			IntPtr messagePointer;
			// Loops until the queue is empty, so all messages queued since the last call are
			// handled in one pass, in the order the library returns them.
			while ((messagePointer = NativeMethodsHelper.Instance.GameBoost_Unity_GetMessage()) != IntPtr.Zero)
			{
				GameBoostUnityMessage message = (GameBoostUnityMessage)Marshal.PtrToStructure(messagePointer, typeof(GameBoostUnityMessage));
				// The name is looked up on the interface, so only IGameBoostCallbackHandler
				// methods can be reached; each takes one string, the JSON.
				typeof(IGameBoostCallbackHandler).GetMethod(message.callback).Invoke(this, new object[] { message.json });
			}
		}

		public void OnInGameMessagingMessageClosing(string noParameter)
		{
			if (InGameMessagingMessageClosingEvent != null)
			{
				InGameMessagingMessageClosingEvent();
			}
		}

		public void OnSecureConfigsFound(string jsonStr)
		{
			// Expects a from_network boolean and a configs object of string values, e.g.
			// {"from_network":true,"configs":{"a":"1"}} raises (true, {a: "1"}); other types fail
			// the casts.
			Dictionary<string, object> json = (Dictionary<string, object>)Json.Deserialize(jsonStr);
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (KeyValuePair<string, object> config in (Dictionary<string, object>)json["configs"])
			{
				values.Add(config.Key, (string)config.Value);
			}
			if (SecureConfigsFoundEvent != null)
			{
				SecureConfigsFoundEvent((bool)json["from_network"], values);
			}
		}

		public void OnSecureConfigError(string jsonStr)
		{
			Dictionary<string, object> json = (Dictionary<string, object>)Json.Deserialize(jsonStr);
			if (SecureConfigErrorEvent != null)
			{
				// MiniJSON gives whole numbers as long, so Convert.ToInt32 narrows the code, e.g.
				// 69634.
				SecureConfigErrorEvent((bool)json["from_network"], Convert.ToInt32(json["result_code"]));
			}
		}

		/// <summary>
		/// These callbacks raise nothing: each writes its name and text to the log.
		/// </summary>
		public void OnPRSAuthSuccess(string jsonStr)				{ Debug.Log("GameBoost OnPRSAuthSuccess: " + jsonStr); }
		public void OnPRSAuthError(string jsonStr)					{ Debug.Log("GameBoost OnPRSAuthError: " + jsonStr); }
		public void OnAppVersionFound(string jsonStr)				{ Debug.Log("GameBoost OnAppVersionFound: " + jsonStr); }
		public void OnAppVersionError(string jsonStr)				{ Debug.Log("GameBoost OnAppVersionError: " + jsonStr); }
		public void OnVaultInventoryUpdated(string jsonStr)			{ Debug.Log("GameBoost OnVaultInventoryUpdated: " + jsonStr); }
		public void OnVaultGetInventoryError(string jsonStr)		{ Debug.Log("GameBoost OnVaultGetInventoryError: " + jsonStr); }
		public void OnVaultModifyInventoryError(string jsonStr)		{ Debug.Log("GameBoost OnVaultModifyInventoryError: " + jsonStr); }
		public void OnVaultBlobKeysRetrieved(string jsonStr)		{ Debug.Log("GameBoost OnVaultBlobKeysRetrieved: " + jsonStr); }
		public void OnGetVaultBlobKeysError(string jsonStr)			{ Debug.Log("GameBoost OnGetVaultBlobKeysError: " + jsonStr); }
		public void OnVaultBlobRetrieved(string jsonStr)			{ Debug.Log("GameBoost OnVaultBlobRetrieved: " + jsonStr); }
		public void OnGetVaultBlobError(string jsonStr)				{ Debug.Log("GameBoost OnGetVaultBlobError: " + jsonStr); }
		public void OnVaultBlobSet(string jsonStr)					{ Debug.Log("GameBoost OnVaultBlobSet: " + jsonStr); }
		public void OnSetVaultBlobError(string jsonStr)				{ Debug.Log("GameBoost OnSetVaultBlobError: " + jsonStr); }
		public void OnVaultIapReceiptRedemption(string noParameter)	{ Debug.Log("GameBoost OnVaultIapReceiptRedemption"); }
		public void OnVaultIapReceiptError(string jsonStr)			{ Debug.Log("GameBoost OnVaultIapReceiptError: " + jsonStr); }
		public void OnPushNotificationReceived(string jsonStr)		{ Debug.Log("GameBoost OnPushNotificationReceived: " + jsonStr); }
		public void OnLocalNotificationReceived(string jsonStr)		{ Debug.Log("GameBoost OnLocalNotificationReceived: " + jsonStr); }
		public void OnAdvertisingIDFound(string advertisingID)		{ Debug.Log("GameBoost OnAdvertisingIDFound: " + advertisingID); }
	}
}
