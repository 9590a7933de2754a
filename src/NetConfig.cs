using UnityEngine;

public class NetConfig{

	private const string HTTPSERVER = "http://203.0.113.10";
	public const string USRINFO = HTTPSERVER + "/Login/UserInfo/";
	public const string SIGN = HTTPSERVER + "/Login/Sign/";
	
	public const string DATASAVE = HTTPSERVER + "/Game/DataSave/";
	public const string PLOTEND = HTTPSERVER + "/Game/PlotEnd/";
	public const string GIRLFULLPHY = HTTPSERVER + "/Game/GirlPhyFull/";
	public const string PLOTCOOLING = HTTPSERVER + "/Game/PlotCool/";
	public const string FAQEND = HTTPSERVER + "/Game/FAQEnd/";
	public const string ACHVAWARD = HTTPSERVER + "/Game/AchvAward/";
	public const string BALLAWARD = HTTPSERVER + "/Game/BallAward/";
	
	public const string BUYPROP = HTTPSERVER + "/Store/BuyProp/";
	public const string GETGOLD = HTTPSERVER + "/Store/GetGold/";
	public const string IOSPAY = HTTPSERVER + "/ThirdParty/IOS/pay_callback.php";
	public const string MIGUPay = HTTPSERVER + "/ThirdParty/MiGu/pay_callback.php";
}
