/// <summary>
/// State shared by the screens of one session: the UI manager, the round's figures, the boosts in
/// use, the honour banner and the shop's rows.
/// </summary>
public class Share
{
    public static UIManager mUIManager;

    public static bool isGuidance;      //新手引导
    public static bool isResurgence;    //默认角色4的自动复活

    //荣誉标题栏
    public static bool flag;
    public static float mtime;

    //荣誉名称与奖励金币, 按 Honour 后的序号
    public static string[] HonourTitle = new string[30] {
        "初出茅庐", "小试身手", "飞镖之殇", "疾风初现",
        "百人斩", "刀下亡魂", "混沌初开", "镖下冤魂",
        "百战老兵", "二层猎手", "飞镖克星", "刀锋克星",
        "三层猎手", "镖锋克星", "二层霸主", "百人斩将",
        "火焰大师", "三层霸主", "五百勇士", "疾风大师",
        "屡败屡战", "二百斩将", "五千勇士", "混沌大师",
        "百折不挠", "不屈之魂", "万人敌", "五百斩将",
        "五万无双", "天下无敌"
    };
    public static int[] HonourValue = new int[30] {
        100, 100, 100, 100,
        200, 200, 200, 200,
        300, 300, 300, 300,
        400, 400, 400, 400,
        500, 500, 500, 500,
        600, 600, 600, 600,
        800, 800, 800, 800,
        1000, 2000
    };

    //本局数据
    public static int mMoney;
    public static int mScore;
    public static int mKillNumber;
    public static int mReward;

    //道具: 冲刺, 满能量, 双倍奖励
    public static bool flag_s;
    public static bool flag_fe;
    public static bool flag_dr;

    //商店四个标签页(能力, 技能, 角色, 道具)每行的图标, 名称和说明
    public static string[,] strSprite = new string[4, 4] {
        { "nengli0", "nengli1", "nengli2", "nengli3" },
        { "jineng0", "jineng1", "jineng2", "jineng3" },
        { "juese0", "juese1", "juese2", "juese3" },
        { "daoju0", "daoju1", "daoju2", "daoju3" }
    };
    public static string[,] strSpriteName = new string[4, 4] {
        { "nenglim0", "nenglim1", "nenglim2", "nenglim3" },
        { "jinengm0", "jinengm1", "jinengm2", "jinengm3" },
        { "juesem0", "juesem1", "juesem2", "juesem3" },
        { "daojum0", "daojum1", "daojum2", "daojum3" }
    };
    public static string[,] strSpriteExplain = new string[4, 4] {
        { "每级技能能量增长加快10%", "每级结算奖励增加5%", "每级提升角色攻击力", "每级提升跳跃高度" },
        { "火焰斩: 能量20时清除全屏敌人", "神行: 能量40时高速冲刺", "混沌罩开启时可转为神行", "可以三段跳" },
        { "初始角色", "疾风角色", "烈焰角色", "不死角色: 每局自动复活一次" },
        { "冲刺: 开局高速冲刺400米", "满能量: 开局能量全满", "双倍奖励: 本局结算奖励翻倍", "" }
    };
}
