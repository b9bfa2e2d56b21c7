/// <summary>
/// Fixed values of this build: its channel, the box's activity class and the payment settings.
/// </summary>
public class PublishConfig {
	public static readonly string CHANNEL = "tvbox";
	// The Java class of the box's activity, reached through AndroidJavaClass.
	public static readonly string PACKAGE_NAME = "com.tvbox.game.GameActivity";
	public static readonly string PAY_CHANNEL = "tvbox";
	public static readonly int GAMEID = 1001;
	// A bundle bought in one payment stays within this total.
	public static readonly int CHARGE_MAX = 30;
	public static readonly int CURRENCY_RATE = 1;
	public static readonly string CURRENCY = "元";
	public static readonly string CONFIG_URL = "http://config.gamehost.example/config/channel/";
	public static readonly bool IsDevMode = false;
}
