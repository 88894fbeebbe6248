/*
 * Shows an in-game message for a game event and reports clicks on it back to the plugin.
 * NotifyEventOccurred fetches the message's image descriptions, then Update loads one image file
 * at a time, fades the message in and turns mouse or touch releases into image-pixel clicks. OnGUI
 * picks which image to show, then draws an optional full-screen backdrop and the image with alpha
 * tied to the fade timer. A close from CloseMessage or from the callback handler's closing event
 * fades the message out, and InternalClose then frees the textures, resets the state and notifies
 * the plugin.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

namespace ValdeFen.GameBoost
{
	public class InGameMessageHelper : MonoBehaviour
	{
		/// <summary>
		/// States advance from not in use to loading textures (NotifyEventOccurred), then to loaded
		/// (after the last file loads), then back to not in use (InternalClose).
		/// </summary>
		private enum EState
		{
			KStateNotInUse,
			KStateLoadingTextures,
			KStateLoaded,
		};

		//	Event-triggered actions
		public event Action MessageDisplayed
		{
			add		{ MessageDisplayedDelegate += value; }
			remove	{ MessageDisplayedDelegate -= value; }
		}
		/// <summary>
		/// Starts with an empty handler, so it stays non-null even after subscribers remove
		/// themselves, unlike the other two delegates.
		/// </summary>
		Action MessageDisplayedDelegate = () => {};

		public event Action MessageClosed
		{
			add		{ MessageClosedDelegate += value; }
			remove	{ MessageClosedDelegate -= value; }
		}
		Action MessageClosedDelegate;

		public event Action<string, string> ActionSelected
		{
			add		{ ActionSelectedDelegate += value; }
			remove	{ ActionSelectedDelegate -= value; }
		}
		Action<string, string> ActionSelectedDelegate;

		public bool IsShowingMessage()
		{
			// Also true while textures load and while fading out, so NotifyEventOccurred ignores
			// new events until InternalClose runs.
			return (state != EState.KStateNotInUse);
		}

		//	Constants
		private const float				messageFadeMaxTimeSeconds = 1.0f;

		//	State
		private EState					state;
		private int						textureToLoad;
		/// <summary>
		/// Non-null while the file for textureToLoad is being read.
		/// </summary>
		private WWW						www;
		private GameBoostPlugin.InGameMessagingMessageImage[]
										messageImages;
		private Texture2D[]				messageTextures;
		private Texture2D				messageBackdropTexture;
		/// <summary>
		/// Stays -1 until OnGUI's first chooseImageAndScale, and checkInput ignores clicks while it
		/// is negative.
		/// </summary>
		private int						messageImageIndex = -1;
		private Rect					messageRect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		private Rect					messageBackdropRect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		/// <summary>
		/// Ranges from 0 to messageFadeMaxTimeSeconds and is divided by that maximum to get the
		/// draw alpha.
		/// </summary>
		float							messageFadeTimeSeconds;
		bool							messageFadingOut;
		float							messageScale = 1.0f;

		void OnEnable()
		{
			GameBoostPlugin.Instance.CallbackHandler.InGameMessagingMessageClosingEvent += CloseMessage;
		}

		void OnDisable()
		{
			GameBoostPlugin.Instance.CallbackHandler.InGameMessagingMessageClosingEvent -= CloseMessage;
		}

		/// <summary>
		/// Masking each shift keeps sign extension harmless: 0x80FF0000 gives a=128, r=255, g=b=0,
		/// which is red at about half opacity. Zero alpha returns null, so drawBackdrop draws
		/// nothing.
		/// </summary>
		static Texture2D createBackdropTexture(int backdropColorARGB)
		{
			int a = (backdropColorARGB >> 24) & 255;
			if (a == 0)
			{
				return null;
			}
			else
			{
				int r = (backdropColorARGB >> 16) & 255;
				int g = (backdropColorARGB >>  8) & 255;
				int b = (backdropColorARGB >>  0) & 255;
				Texture2D t = new Texture2D(2, 2, TextureFormat.ARGB32, false);
				Color color = new Color(r * (1.0f / 255.0f), g * (1.0f / 255.0f), b * (1.0f / 255.0f), a * (1.0f / 255.0f));
				t.SetPixel(0, 0, color);
				t.SetPixel(1, 0, color);
				t.SetPixel(0, 1, color);
				t.SetPixel(1, 1, color);
				t.Apply(false, true);
				return t;
			}
		}

		public void NotifyEventOccurred(string _event)
		{
			if (state != EState.KStateNotInUse)
			{
				return;
			}
			GameBoostPlugin.InGameMessagingMessageImage[] images = GameBoostPlugin.Instance.InGameMessaging_GetMessageForEvent(_event);
			// Null means the message is not ready yet or the platform is unsupported; the state is
			// left unchanged, so a later event can try again.
			if (images == null)
			{
				return;
			}
			if (images.Length == 0)
			{
				Debug.LogError("Expected non-empty array of images");
				// An empty array means no message is registered for the event. The state is
				// already not in use here, but this still tells the plugin the message closed and
				// raises MessageClosed.
				InternalClose();
				return;
			}
			messageImages = images;
			// Only the first image's backdrop color is used, whichever image is later drawn.
			messageBackdropTexture = createBackdropTexture(messageImages[0].backdropColorARGB);
			BeginFadingIn();
		}

		void BeginFadingIn()
		{
			messageFadeTimeSeconds = 0.0f;
			messageFadingOut = false;
			messageTextures = new Texture2D[messageImages.Length];
			textureToLoad = 0;
			state = EState.KStateLoadingTextures;
			// Raised when loading starts, before anything is drawn.
			if (MessageDisplayedDelegate != null)
			{
				MessageDisplayedDelegate();
			}
		}

		void BeginFadingOut()
		{
			messageFadingOut = true;
		}

		/// <summary>
		/// Only sets the flag. The actual close waits for updateMessageFade, which runs only once
		/// all textures have loaded.
		/// </summary>
		public void CloseMessage() {
			BeginFadingOut();
		}

		void InternalClose()
		{
			messageImageIndex = -1;
			if (messageTextures != null)
			{
				foreach (Texture2D texture in messageTextures)
				{
					Destroy(texture);
				}
			}
			Destroy(messageBackdropTexture);
			messageTextures = null;
			messageBackdropTexture = null;
			messageImages = null;
			state = EState.KStateNotInUse;
			GameBoostPlugin.Instance.InGameMessaging_NotifyMessageClosed();
			if (MessageClosedDelegate != null)
			{
				MessageClosedDelegate();
			}
		}

		void Update()
		{
			checkLoadingTextures();
			updateMessageFade();
			checkInput();
		}

		void checkLoadingTextures()
		{
			if (state != EState.KStateLoadingTextures)
			{
				return;
			}
			// Only one file request is in flight at a time, and backslashes are turned into
			// forward slashes for the file URL.
			if (www == null) {
				www = new WWW("file://" + messageImages[textureToLoad].filename.Replace("\\", "/"));
			}
			if (www.isDone)
			{
				if (www.error != null)
				{
					Debug.LogError("UnityEngine.WWW reported error: " + www.error);
					Debug.LogError("Could not load In-Game Messaging image file from disk using UnityEngine.WWW. Possible causes:");
					Debug.LogError("file:// may not work for Windows EXEs placed on network drives.");
					Debug.LogError("Also, \"The security sandbox present in web-player builds prevents you from accessing content not hosted");
					Debug.LogError("the server where the webplayer is hosted.\" - http://docs.unity3d.com/Documentation/ScriptReference/WWW.html");
					// A single failed file aborts the whole message.
					www = null;
					InternalClose();
					return;
				}
				messageTextures[textureToLoad] = www.textureNonReadable;
				www = null;
				++textureToLoad;
				if (textureToLoad >= messageTextures.Length)
				{
					state = EState.KStateLoaded;
				}
			}
		}

		void updateMessageFade()
		{
			if (state != EState.KStateLoaded)
			{
				return;
			}

			if (messageFadingOut)
			{
				// Fading out starts from the current level, so a message closed 0.4 seconds into
				// its fade-in takes 0.4 seconds to vanish. If the close came during loading, the
				// timer is still 0 and the message closes on its first loaded frame without being
				// shown.
				if (messageFadeTimeSeconds > 0.0f)
				{
					messageFadeTimeSeconds -= Time.deltaTime;
					if (messageFadeTimeSeconds < 0.0f)
					{
						messageFadeTimeSeconds = 0.0f;
					}
				}
				// Exact comparison works because the timer is clamped to 0 above.
				if (messageFadeTimeSeconds == 0.0f)
				{
					InternalClose();
					return;
				}
			}
			else
			{
				if (messageFadeTimeSeconds < messageFadeMaxTimeSeconds)
				{
					messageFadeTimeSeconds += Time.deltaTime;
					if (messageFadeTimeSeconds > messageFadeMaxTimeSeconds)
					{
						messageFadeTimeSeconds = messageFadeMaxTimeSeconds;
					}
				}
			}
		}

		void internalClick(int imageIndex, int x, int y)
		{
			GameBoostPlugin.InGameMessagingClickResult result = GameBoostPlugin.Instance.InGameMessaging_NotifyImageClicked(imageIndex, x, y);
			// Any non-Success code that HandleResultCode does not throw, such as BadClick for a
			// click outside any action, raises nothing.
			if (result.resultCode == (int)GameBoostPlugin.ResultCode.Success)
			{
				if (ActionSelectedDelegate != null)
				{
					ActionSelectedDelegate(result.action, result.data);
				}
			}
		}

		void checkInput()
		{
			// No clicks are accepted while fading out.
			if (state != EState.KStateLoaded || messageFadingOut)
			{
				return;
			}
			if (messageImageIndex >= 0)
			{
				for (int i = 0; i < Input.touchCount; ++i)
				{
					// Like the mouse's button up, a touch clicks once, as it ends.
					if (Input.touches[i].phase != TouchPhase.Ended)
					{
						continue;
					}
					// Touch positions are bottom-left based like the mouse's, so y is flipped to
					// top-left GUI space the same way, then divided by the draw scale.
					internalClick(messageImageIndex, (int)((Input.touches[i].position.x - messageRect.x) / messageScale), (int)((Screen.height - 1 - Input.touches[i].position.y - messageRect.y) / messageScale));
				}
	
				if (Input.GetMouseButtonUp(0))
				{
					// Mouse y counts up from the bottom, so with Screen.height 1080 a click at y 0
					// becomes GUI row 1079. The rectangle's offset is then subtracted and the
					// result divided by the scale to get image pixels.
					internalClick(messageImageIndex, (int)((Input.mousePosition.x - messageRect.x) / messageScale), (int)((Screen.height - 1 - Input.mousePosition.y - messageRect.y) / messageScale));
				}
			}
		}

		void OnGUI()
		{
			if (state != EState.KStateLoaded)
			{
				return;
			}

			chooseImageAndScale();

			// At 0.5 seconds into the fade-in the alpha is 0.5.
			GUI.color = new Color(1.0f, 1.0f, 1.0f, messageFadeTimeSeconds / messageFadeMaxTimeSeconds);
			GUI.depth = -1000;
			drawBackdrop();
			GUI.depth = -1100;
			drawImage();
		}

		/// <summary>
		/// First picks the largest image that fits the screen unscaled, at scale 1. On a 1280x720
		/// screen, images of 1024x576 and 1920x1080 give the 1024x576 one. If nothing fits, each
		/// image is shrunk to fit and the largest result wins: a 1024x768 image on an 800x600
		/// screen gets scale 0.78125 and is drawn at 800x600.
		/// </summary>
		void chooseImageAndScale()
		{
			int imageIndexLargestFit = -1;
			int imageAreaLargestFit = 0;
			float imageScaleLargestFit = 1.0f;
			for (int i = 0; i < messageImages.Length; ++i)
			{
				if ((messageImages[i].width <= Screen.width) && (messageImages[i].height <= Screen.height))
				{
					int imageArea = (messageImages[i].width * messageImages[i].height);
					if (imageAreaLargestFit < imageArea)
					{
						imageIndexLargestFit = i;
						imageAreaLargestFit = imageArea;
					}
				}
			}

			if (imageIndexLargestFit == -1)
			{
				for (int i = 0; i < messageImages.Length; ++i)
				{
					float imageScale = Math.Min((float)Screen.width / (float)messageImages[i].width, (float)Screen.height / (float)messageImages[i].height);
					int imageArea = ((int)(imageScale * messageImages[i].width)) * ((int)(imageScale * messageImages[i].height));
					if (imageAreaLargestFit < imageArea)
					{
						imageIndexLargestFit = i;
						imageAreaLargestFit = imageArea;
						imageScaleLargestFit = imageScale;
					}
				}
			}

			messageImageIndex = imageIndexLargestFit;
			messageScale = imageScaleLargestFit;
		}
		
		void drawImage()
		{
			// Centers the scaled image using integer arithmetic. The rectangle is stored because
			// checkInput uses it to map clicks into image coordinates.
			messageRect.Set((Screen.width - (int)(messageScale * messageImages[messageImageIndex].width)) / 2, (Screen.height - (int)(messageScale * messageImages[messageImageIndex].height)) / 2, (int)(messageScale * messageImages[messageImageIndex].width), (int)(messageScale * messageImages[messageImageIndex].height));
			GUI.DrawTexture(messageRect, messageTextures[messageImageIndex]);
		}

		void drawBackdrop()
		{
			if (messageBackdropTexture != null)
			{
				messageBackdropRect.Set(0, 0, Screen.width, Screen.height);
				GUI.DrawTexture(messageBackdropRect, messageBackdropTexture);
			}
		}
	}
}
