/*
 * A plain stand-in for the vendor's native GameBoost SDK and its server, built as libGameBoostCore.so
 * so that DllImport("GameBoostCore") finds it. It exports the functions that NativeMethods declares.
 * There is no server: its data is the plain text file gameboost_cache.txt in the directory that
 * BeginSession is given, one entry a line (see the README):
 *   config NAME JSON                                     a secure config and its JSON value
 *   image EVENT FILE WIDTH HEIGHT ARGB ACTION [DATA]     an image of the in-game message for EVENT
 * Callbacks for GameBoostCallbackHandler are queued and handed out by GameBoost_Unity_GetMessage.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

/* GameBoostPlugin.ResultCode */
enum { Success = 0, NotBegun = 11, AlreadyBegun = 12, FileAccessError = 15, NoCacheFile = 69634, NoMessage = 163841, BadClick = 163842 };

#pragma pack(push, 1)
typedef struct { char *callback; int callbackLength; char *json; int jsonLength; } UnityMessage;
typedef struct { int width; int height; int backdropColorARGB; char *filename; int filenameLength; } MessageImage;
typedef struct { MessageImage *images; int imageCount; } Message;
typedef struct { int resultCode; char *action; int actionLength; char *data; int dataLength; } ClickResult;
#pragma pack(pop)

typedef struct Queued { UnityMessage message; struct Queued *next; } Queued;

static char directory[4096];
static int begun;
static Queued *queueHead, *queueTail, *handedOut;
static Message message;
static MessageImage images[16];
static char *actions[16], *datas[16];
static int displayed;

static char *copy(const char *text)
{
	return strcpy(malloc(strlen(text) + 1), text);
}

static void queue(const char *callback, const char *json)
{
	Queued *queued = calloc(1, sizeof *queued);
	queued->message.callback = copy(callback);
	queued->message.callbackLength = strlen(callback);
	queued->message.json = copy(json);
	queued->message.jsonLength = strlen(json);
	if (queueTail) queueTail->next = queued; else queueHead = queued;
	queueTail = queued;
}

static void freeQueued(Queued *queued)
{
	if (!queued) return;
	free(queued->message.callback);
	free(queued->message.json);
	free(queued);
}

/* the session's cache file; NULL when there is none or no session is open */
static FILE *openCache(void)
{
	char path[4200];
	snprintf(path, sizeof path, "%s/gameboost_cache.txt", directory);
	return begun ? fopen(path, "r") : NULL;
}

/* the next line, without its line end; 0 at the end of the file */
static int readLine(FILE *file, char *line, int size)
{
	if (!fgets(line, size, file)) return 0;
	line[strcspn(line, "\r\n")] = 0;
	return 1;
}

void GameBoost_NOP(void)
{
}

void *GameBoost_Unity_GetMessage(void)
{
	freeQueued(handedOut);
	handedOut = queueHead;
	if (!queueHead) return NULL;
	queueHead = queueHead->next;
	if (!queueHead) queueTail = NULL;
	return &handedOut->message;
}

/* with no server and no log of its own, what the plug-in says of itself and its platform is not kept */
int GameBoost_Unity_Init(int logToUnity)
{
	return Success;
}

int GameBoost_Unity_SetPlatformData(const char *osVersion, int osVersionLength, const char *store, int storeLength,
	long long installTimeUnixTimestamp, int widthPixels, int heightPixels, const char *currentAppVersion, int currentAppVersionLength)
{
	return Success;
}

int GameBoost_SetPlatformLanguage(const char *language, int length)
{
	return Success;
}

int GameBoost_SetPlatformCountry(const char *country, int length)
{
	return Success;
}

int GameBoost_SetPlatformTimeZoneMs(int zoneMs)
{
	return Success;
}

/* queues OnSecureConfigsFound with the cached configs, each value a JSON string */
int GameBoost_Unity_BeginSession(const char *dir, int dirLength, const char *sku, int skuLength, const char *appId, int appIdLength,
	const char *overrideLanguage, int overrideLanguageLength, const char *overrideCountry, int overrideCountryLength, int zoneMs)
{
	char line[8192], name[256], json[65536];
	int valueStart;
	size_t length;
	FILE *cache;

	if (begun) return AlreadyBegun;
	if (access(dir, W_OK) != 0) return FileAccessError;
	snprintf(directory, sizeof directory, "%s", dir);
	begun = 1;
	cache = openCache();
	if (!cache)
	{
		queue("OnSecureConfigError", "{\"from_network\":false,\"result_code\":69634,\"error_message\":\"No cache file\"}");
		return Success;
	}
	length = snprintf(json, sizeof json, "{\"from_network\":false,\"configs\":{");
	while (readLine(cache, line, sizeof line))
	{
		valueStart = 0;
		if (sscanf(line, "config %255s %n", name, &valueStart) < 1 || !valueStart) continue;
		length += snprintf(json + length, sizeof json - length, "%s\"%s\":\"", json[length - 1] == '{' ? "" : ",", name);
		for (const char *c = line + valueStart; *c && length < sizeof json - 8; c++)
		{
			if (*c == '"' || *c == '\\') json[length++] = '\\';
			json[length++] = *c;
		}
		json[length++] = '"';
		json[length] = 0;
	}
	fclose(cache);
	snprintf(json + length, sizeof json - length, "}}");
	queue("OnSecureConfigsFound", json);
	return Success;
}

int GameBoost_Unity_EndSession(void)
{
	if (!begun) return NotBegun;
	begun = 0;
	return Success;
}

/* the images listed for the event; that message is then on display */
void *GameBoost_InGameMessaging_GetMessageForEvent(const char *event, int length)
{
	char line[8192], name[256], file[2048], action[256], path[6200];
	unsigned int argb;
	int width, height, dataStart;
	FILE *cache = openCache();

	for (int i = 0; i < message.imageCount; i++)
	{
		free(images[i].filename);
		free(actions[i]);
		free(datas[i]);
	}
	message.images = images;
	message.imageCount = 0;
	while (cache && message.imageCount < 16 && readLine(cache, line, sizeof line))
	{
		dataStart = 0;
		if (sscanf(line, "image %255s %2047s %d %d %x %255s %n", name, file, &width, &height, &argb, action, &dataStart) < 6
			|| strcmp(name, event ? event : "") != 0) continue;
		snprintf(path, sizeof path, "%s/%s", directory, file);
		MessageImage *image = &images[message.imageCount];
		image->width = width;
		image->height = height;
		image->backdropColorARGB = (int)argb;
		image->filename = copy(path);
		image->filenameLength = strlen(path);
		actions[message.imageCount] = copy(action);
		datas[message.imageCount] = copy(dataStart ? line + dataStart : "");
		message.imageCount++;
	}
	if (cache) fclose(cache);
	displayed = message.imageCount > 0;
	return &message;
}

void *GameBoost_InGameMessaging_NotifyImageClicked(int imageIndex, int imageX, int imageY)
{
	ClickResult *result = calloc(1, sizeof *result);
	if (!displayed)
	{
		result->resultCode = NoMessage;
	}
	else if (imageIndex < 0 || imageIndex >= message.imageCount || imageX < 0 || imageY < 0
		|| imageX >= images[imageIndex].width || imageY >= images[imageIndex].height)
	{
		result->resultCode = BadClick;
	}
	else
	{
		result->resultCode = Success;
		result->action = copy(actions[imageIndex]);
		result->actionLength = strlen(result->action);
		result->data = copy(datas[imageIndex]);
		result->dataLength = strlen(result->data);
		/* the chosen action closes the message */
		queue("OnInGameMessagingMessageClosing", "");
	}
	return result;
}

int GameBoost_InGameMessaging_FreeClickResult(void *clickResult)
{
	ClickResult *result = clickResult;
	free(result->action);
	free(result->data);
	free(result);
	return Success;
}

int GameBoost_InGameMessaging_NotifyMessageClosed(void)
{
	displayed = 0;
	return Success;
}
