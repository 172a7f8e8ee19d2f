/// <summary>
/// 这个文件定义的是Lua模块标记，lua模块比较多，Require的时候在这里寻找映射关系
/// </summary>
public static class LuaDefine
{
    /// <summary>
    /// Ids are not listed in order, and duplicate values would still compile, so check every value
    /// before adding one.
    /// </summary>
    public const int ShopUI = 104; //ShopUI

	public const int InGameUI = 107; //InGameUI

    public const int FangKaGameUI = 108; //FangKaGameUI

    public const int CurrencyUI = 206; //CurrencyUI

    public const int GameOverUI = 213; //GameOverUI

    public const int RecodeWindowUI = 217; //RecodeWindowUI

    public const int RoomTip = 211; //ROOMTIP

    public const int LobbyUI = 103; //LobbyUI

    public const int HelpUI = 201; //HelpUI

    public const int BindUI = 209; //BindUI

    public const int VersionPanelUI = 225; //VersionPanelUI

    /// <summary>
    /// This is the only two-digit id; the rest fall in 103 to 109 or 201 to 239.
    /// </summary>
    public const int ConnectingScreen = 12; //ConnectingScreen

    public const int ChatPopPanel = 226; //ChatPopPanel

    public const int SettingGameUI = 224; //SettingGameUI

	public const int VoteDissolveUI = 229; //VoteDissolveUI

	public const int RechargeUI = 239; //RechargeUI 

    public const int PokerInGame = 109; //Poker InGame
    /// <summary>
    /// 该常量值保持与服务器端一致
    /// </summary>
    public static class LocalGameId
	{
        //清胡碰  
        public const int QingHunPeng = 1;
        //敲麻
        public const int QiaoMa = 2;
        //斗地主
        public const int DouDiZhu = 3;
        //沙馆
        public const int ShaGuan = 4;
        //终极乱子
        public const int ZhongGuaiLuZi = 5;
	}
}
