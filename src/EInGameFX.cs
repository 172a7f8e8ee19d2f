/// <summary>
/// 游戏特效
/// </summary>
public static class EInGameFX
{
    /// <summary>
    /// Effect ids are int constants rather than an enum. They run from 1 to 23 with no gaps or
    /// repeats, so the next free value is 24.
    /// </summary>
    public const int GameStart = 1;

    public const int GameLiuju = 2;

    public const int GameJiesan = 3;
    //桌面 吃牌
    public const int Chi = 4;

    /// <summary>
    /// Peng is 5 here but EOperation.peng is 2. The ids for the same names differ between the two
    /// classes, so they cannot be swapped.
    /// </summary>
    public const int Peng = 5;

    public const int Gang = 6;
    // 吃碰杠听
    public const int Ting = 7;
    //桌面 天气 下雨动画
    public const int Xiayu = 8;

    public const int Guafeng = 9;

    public const int Zimo = 10;

    public const int Gangshanghua = 11;

    public const int Shandian = 12;
    // 胡
    public const int Hu = 13;

    public const int Buhua = 14;
    
    public const int DianPao = 15;

    public const int QiangGang = 16;
    //胡的类型
    public const int YiPaoLiangXiang = 17;

    public const int YiPaoSanXiang = 18;
    //开始游戏按钮
    public const int StartGame = 19;
    //听牌
    public const int BaoSanKou = 20;

    public const int LastRiverCard = 21;
    //换桌
    public const int JoinTable = 22;

    public const int ZouKuang = 23;
}
