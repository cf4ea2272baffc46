/// <summary>
/// One ad of the lobby, built by AdvertisingUI.initAdvertisingData.
/// </summary>
public class AdvertiseInfo
{
    public long Trigger;            //觸發時機
    public bool isShowOneTime;      //只顯示一次
    public bool NoFBShow;           //已綁FB不顯示
    public int No;
    public long StartTime;
    public long EndTime;
    public string PictureURL;
    public string URL;              //http網址或功能關鍵字
    /// <summary>
    /// Held as built by AdvertisingUI.initAdvertisingData; this class applies no ranges, defaults
    /// or checks to any field.
    /// </summary>
    public long AutoCloseTime;
    public long ShowCloseIcon;
    public long ShowCountDownText;
    public string AnnounceText;
    public string PID;
    public string IAPID;
}
