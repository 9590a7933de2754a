/*
 * Holds the server endpoint URLs. Each one joins a base address, read from the
 * CONSTELLATION_SERVER environment variable or a built-in default, to a path.
 */
using UnityEngine;

public class NetConfig{

	/// <summary>
	/// Static initializers run in textual order, so this must stay above the endpoints. Moved below
	/// them, they would be built from a null base and hold only their paths.
	/// </summary>
	private static readonly string HTTPSERVER = System.Environment.GetEnvironmentVariable("CONSTELLATION_SERVER") ?? "http://203.0.113.10";
	public static readonly string USRINFO = HTTPSERVER + "/Login/UserInfo/";
	public static readonly string SIGN = HTTPSERVER + "/Login/Sign/";
	
	public static readonly string DATASAVE = HTTPSERVER + "/Game/DataSave/";
	public static readonly string PLOTEND = HTTPSERVER + "/Game/PlotEnd/";
	public static readonly string GIRLFULLPHY = HTTPSERVER + "/Game/GirlPhyFull/";
	public static readonly string PLOTCOOLING = HTTPSERVER + "/Game/PlotCool/";
	public static readonly string FAQEND = HTTPSERVER + "/Game/FAQEnd/";
	public static readonly string ACHVAWARD = HTTPSERVER + "/Game/AchvAward/";
	public static readonly string BALLAWARD = HTTPSERVER + "/Game/BallAward/";
	
	public static readonly string BUYPROP = HTTPSERVER + "/Store/BuyProp/";
	public static readonly string GETGOLD = HTTPSERVER + "/Store/GetGold/";
	/// <summary>
	/// These two point at PHP scripts, while the other endpoints end in a slash.
	/// </summary>
	public static readonly string IOSPAY = HTTPSERVER + "/ThirdParty/IOS/pay_callback.php";
	public static readonly string MIGUPAY = HTTPSERVER + "/ThirdParty/MiGu/pay_callback.php";
}
