using System;
using System.Collections.Generic;

namespace ValdeFen.GameBoost
{
	/// <summary>
	/// Called from JNI code to process responses from the GameBoost native libraries.
	/// </summary>
	public interface IGameBoostCallbackHandler
	{

        //Called when the in-game message is closing.
        void OnInGameMessagingMessageClosing(string noParameter);


        //Called when the player is authenticated with the auth service.
        //<param name="jsonStr">A json object containing:
        //	token							String				The auth token that uniquely identifies the player
        //	service_name					String				The name of the authentication service that authenticated the player
        //	service_access_token			String				The token from the OAuth service that the player authenticated with (e.g., Facebook)
        //	service_permissions				List<String>			The list of permissions provided by the player to the OAuth service (e.g., Facebook)
        //	service_user_id					String				The user's ID from the OAuth service (e.g., Facebook)
        //	service_email					String				The user's email from the OAuth service (if provided)
        //	service_username				String				The user's username from the OAuth service (if provided)
        void OnPRSAuthSuccess(string jsonStr);

        //Called when there was an error authenticating a player with the auth service.
        //<param name="jsonStr">A json object containing a String "error_message"
        void OnPRSAuthError(string jsonStr);


        //Called when the gameboost datastore is updated with new secure config data.
        //<param name="jsonStr">A json object containing:
        //	configs							JSONObject			The key-value pairs of data that was retrieved from the datastore
        void OnSecureConfigsFound(string jsonStr);


        //Called when there was an error fetching secure configs from the datastore.
        //<param name="jsonStr">A json object containing a String "error_message"
        void OnSecureConfigError(string jsonStr);


        //Callback for App version information.
        //<param name="jsonStr">A json object containing:
        //  app_version						JSONObject			The app version object fetched from the backend.
        //	current_app_version				String				The current version of the app as a string, or null if not available
        //	latest_supported_app_version	String				The latest version of the app as a string, or null if not available
        void OnAppVersionFound(string jsonStr);


        //Called when there was an error fetching the app version from the server.
        //<param name="jsonStr">A json object containing a String "error_message"
        void OnAppVersionError(string jsonStr);


        //Called when the server confirms that a player's vault inventory has been created/updated.
        //<param name="jsonStr">A json object containing:
        //  inventory						JSONObject			The inventory object that has been created or updated for a vault
        void OnVaultInventoryUpdated(string jsonStr);

        //Called when there was an error getting the inventory from the server.
        //<param name="jsonStr">A json object containing a String "error_message"
        void OnVaultGetInventoryError(string jsonStr);

        //Called when there was an error modifying the player's vault inventory.
        //<param name="jsonStr">A json object containing a String "error_message"
        void OnVaultModifyInventoryError(string jsonStr);


        //Called when a player's vault blob keys have been retrieved from the server.
        //<param name="jsonStr">A json object containing:
        //  vault_blob_keys					List<JSONObject>	The key-value pairs that that are stored in the vault blob
        void OnVaultBlobKeysRetrieved(string jsonStr);

        //Called when there was an error retrieving the vault's blob keys
        //<param name="jsonStr">A json object containing a String "error_message"
        void OnGetVaultBlobKeysError(string jsonStr);


        //Called when a player's vault blob has been retrieved.
        //<param name="jsonStr">A json object containing:
        //  entries							The contents of the vault blob that was retrieved
        void OnVaultBlobRetrieved(string jsonStr);

        //Called when there was an error contacting the server to get the vault blob.
        //<param name="jsonStr">A json object containing a String "error_message"
        void OnGetVaultBlobError(string jsonStr);


        //Called when a player has learned that they have updated their versions of the vault blob.
        //<param name="jsonStr">A json object containing:
        //  vault_version_uuid				String				The string UUID version of the vault blob that was modified
        //  updated_key_value_pairs			List<String>		The keys of the values that were modified
        void OnVaultBlobSet(string jsonStr);

        //Called when there was an error contacting the server to modify the vault blob.
        //<param name="jsonStr">A json object containing a String "error_message"
        void OnSetVaultBlobError(string jsonStr);


        //Called when we detect that the player's receipts of IAP transactions has changed, and will start to get redemption.
        //<param name="noParameter">null
        void OnVaultIapReceiptRedemption(string noParameter);

        //Called when there was an error redeeming vault transaction receipts.
        //<param name="jsonStr">A json object containing a String "error_message"
        void OnVaultIapReceiptError(string jsonStr);


        //Called when there is a push notification received
        //<param name="jsonStr">The full notification payload that was received.
        void OnPushNotificationReceived(string jsonStr);


        //Called when there is a local notification recieved
        //<param name="jsonStr">The full notification payload that was received.
        void OnLocalNotificationReceived(string jsonStr);


        //Called when the server sends us the advertising ID to use for attribution.
        //<param name="advertisingID">The advertising ID for the attribution.
        void OnAdvertisingIDFound(string advertisingID);


    } //end IGameBoostCallbackHandler
} //end namespace
