/*
 * Holds client-wide game state: counters, server lists, URLs, login details and audio, vibration
 * and language settings. Most is plain public fields. Some properties also write their value to
 * PlayerPrefs when set. headType is different: it reads from and writes to
 * Fantasy.instance.playerData.ProfilePic, and setting it also sends the new value to the server.
 * The class is serializable, but the Dictionary-typed fields are not types Unity's serializer
 * handles.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FantasyData
{
	public string nowVersion = "1";
	public int friendInvitedCount; // 有幾人填寫您的推薦碼
	public int privateChatPlayerCount = 0; // 有幾人曾經私訊過您
	public int giftCount;
	public string faceBookLinkURL;
	public string MOL_URL_Link;

	public int platform;
	public int serverType;

	public int IAPType;
	public OnlinePlayerList onlinePlayerList;
	public List<Dictionary<string, object>> cashItemList; // 台币对照表
	public List<Dictionary<string, object>> luckyWheelBuyInfo;
	public List<Dictionary<string, object>> cashActivityItemList;
	public List<Dictionary<string, object>> cashSpecialItemList;
	public Dictionary<string, object> cashGiftPackageInfo;
	public bool hasSpun;
	public DailyBonusData dailyBonusData;
	public GiftList giftList;
	public FriendInviteList friendInviteList;
	public MessageBoardPlayerList messageBoardPlayerList;
	/// <summary>
	/// Starts as an empty dictionary, so entries can be added without first checking for null.
	/// </summary>
	public Dictionary<int, List<AdvertiseInfo>> advertisingList = new Dictionary<int, List<AdvertiseInfo>>();
	public List<int> showOffAdvertisingList = new List<int>();
	public bool isOpenLuckyWheelAdvertising = false;
	public int missionCount;

	/// <summary>
	/// Each assignment writes the new value to the "Language" key in PlayerPrefs. The getter
	/// returns only the in-memory field, so nothing here reads the stored value back.
	/// </summary>
	public string language
	{
		get
		{
			return _language;
		}

		set
		{
			_language = value;
			PlayerPrefs.SetString("Language", value);
		}
	}

	/// <summary>
	/// Stored as an int rather than a bool and written to the "Vibrate" key on every set. isMusic
	/// and isSound below follow the same pattern with their own keys.
	/// </summary>
	public int isVibrate
	{
		get
		{
			return _isVibrate;
		}

		set
		{
			_isVibrate = value;
			PlayerPrefs.SetInt("Vibrate", value);
		}
	}

	public int isMusic
	{
		get
		{
			return _isMusic;
		}

		set
		{
			_isMusic = value;
			PlayerPrefs.SetInt("Music", value);
		}
	}

	public int isSound
	{
		get
		{
			return _isSound;
		}

		set
		{
			_isSound = value;
			PlayerPrefs.SetInt("Sound", value);
		}
	}

	/// <summary>
	/// bundleURL, mainURL, slotURL, contestURL and token are held in memory only; unlike the
	/// settings above, they are not written to PlayerPrefs.
	/// </summary>
	public string bundleURL
	{
		get
		{
			return _bundleURL;
		}

		set
		{
			_bundleURL = value;
		}
	}
	public string mainURL
	{
		get
		{
			return _mainURL;
		}

		set
		{
			_mainURL = value;
		}
	}
	public string slotURL
	{
		get
		{
			return _slotURL;
		}

		set
		{
			_slotURL = value;
		}
	}

	public string contestURL
	{
		get
		{
			return _contestURL;
		}

		set
		{
			_contestURL = value;
		}
	}

	public string token
	{
		get
		{
			return _token;
		}

		set
		{
			_token = value;
		}
	}

	/// <summary>
	/// Written to the "FBLogin" key on every set, with the same int-flag convention as the audio
	/// settings.
	/// </summary>
	public int FBLogin
	{
		get
		{
			return _FBLogin;
		}

		set
		{
			_FBLogin = value;
			PlayerPrefs.SetInt("FBLogin", value);
		}
	}

	/// <summary>
	/// The getter ignores _headType and returns the player's ProfilePic narrowed from long to int.
	/// Every assignment, even of an unchanged value, updates playerData and sends a
	/// SetPlayerHeadImg command with the value as a string under "ProfilePic".
	/// </summary>
	public int headType
	{
		get
		{
			return (int)Fantasy.instance.playerData.ProfilePic;
		}

		set
		{
			_headType = value;
			// 把資料傳到server & 本地端
			Fantasy.instance.playerData.ProfilePic = value;
			Dictionary<string, string> postB = new Dictionary<string, string>();
			postB.Add("ProfilePic", value.ToString());
			FantasyService.intstance.sendCommand(FantasyEnum.eC2S.SetPlayerHeadImg, postB, true);
		}
	}

	/// <summary>
	/// account and password are each saved to PlayerPrefs ("Account", "Password") on every
	/// assignment and start as empty strings.
	/// </summary>
	public string account
	{
		get
		{
			return _account;
		}

		set
		{
			_account = value;
			PlayerPrefs.SetString("Account", _account);
		}
	}

	public string password
	{
		get
		{
			return _pw;
		}

		set
		{
			_pw = value;
			PlayerPrefs.SetString("Password", _pw);
		}
	}

	/// <summary>
	/// _token, _account, _pw and _language start as string.Empty, so their getters return "" before
	/// any assignment, while the URL fields start as null.
	/// </summary>
	private int _FBLogin;
	private int _headType;
	private int _isVibrate;
	private int _isMusic;
	private int _isSound;
	private string _bundleURL;
	private string _mainURL;
	private string _slotURL;
	private string _contestURL;
	private string _token = string.Empty;
	private string _account = string.Empty;
	private string _pw = string.Empty;
	private string _language = string.Empty;

	//新增檢入字(聊天室使用)
	public string TEXT_FILTER = "(幹你娘|幹妳媽|操你媽|操妳媽|幹令娘|幹另娘|娘你幹|娘妳幹|媽你幹|媽妳幹|媽你操|媽妳操|娘令幹|娘另幹|幹你ㄇ|幹妳ㄇ|貝戈戈|貝哥哥|賤女人|賤男人|靠北|靠腰|靠妖|腰靠|北靠|妖靠|雞巴|巴雞|娘你|娘另|娘另|的媽|ㄉㄇ|麻破|人賤|賤犯|ㄅ雞|掰雞|ㄅㄐ|歪雞|你娘|另娘|令娘|媽的|ㄇㄉ|破麻|賤人|犯賤|雞ㄅ|雞掰|ㄐㄅ|雞歪|幹|操|雞|賤|多樂米|明星三缺一|lorvodor|大悶鍋|旺來|玩子|土撥鼠橘樂町|明星賭城|娛樂城|星城|老子有錢|九洲娛樂城|搓麻將|鑽石俱樂部|神來也|歡樂谷|妞妞|new777|NEW777|New777|New777|nEw777|nEW777|neW777|New777|推薦人|回收|平台開單|代收服務|博奕遊戲|博奕|FUCK|Fuck|fuck|屄|肛交|肏|屁眼|乳交|陰唇|陰蒂|強姦|輪姦|操你|操妳|插你|插妳|雞姦|陰唇|淫水|奶子|奶頭|射精|賤貨|王八蛋|你娘咧|狗娘養|塞你老母|塞你老師|塞你爸|塞你娘|塞拎|幹你|幹妳|幹拎|賤B|駛你公|駛你母|駛你老母|駛你老師|駛你爸|駛你娘|操78|操機掰|機八|機巴|雞八|雞巴|雞叭|雞芭|贛您娘|灨你娘|賣幣|外掛|加速器|滑鼠連點|賣幣|幣商|腳本|張志明|GM|gm|Gm|gM|GameMaster|NPC|admin|gamemaster|fuck|Fuck|FUCK|milf|Milf|MILF|ffucker|Fucker|FUCKER|BITCH|Bitch|bitch|screw|Screw|SCREW|slut|Slut|SLUT|bastard|Bastard|BASTARD|shit|SHIT|Shit|ass|ASS|Ass|dame|Dame|DAME|hell|Hell|HELL|Jesus|jesus|JESUS|Jeeze|jeeze|JEEZE|stuff|Stuff|STUFF|jerkoff|Jeckoff|JECKOFF|jeckOff|JeckOff|bugger|Bugger|BUGGER|piss|Piss|PISS|crap|Crap|CRAP|turd|Turd|TURD|fart|Fart|FART|arse|Arse|ARSE|arsehole|Arsehole|ARSEHOLE|asshole|Asshole|ASSHOLE|cock|Cock|COCK|dick|Dick|DICK|tits|Tits|TITS|cunt|Cunt|CUNT|twat|Twat|TWAT|motherfucker|Motherfucker|motherFucker|MotherFucker|MOTHERFUCKER|nigger|Nigger|NIGGER|prick|Prick|PRICK|bollocks|Bollocks|BOLLOCKS| )";
}
