/*
 * Converts text to lowercase pinyin syllables by encoding each character, GBK by default, and
 * mapping two-byte codes through a table of range starts. The static constructor fills the table
 * once. Convert trims the input, copies single-byte characters and out-of-range codes through
 * unchanged, and for an in-range code emits the syllable of the largest key not above that code.
 * Syllables are appended with no separator and no tone mark.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Blaze
{
    /// <summary>
    /// Only static members are used; an instance holds no state.
    /// </summary>
    public class CHS2PinYin
    {
        /// <summary>
        /// Maps the start of each code range to a syllable; keys are two-byte codes minus 65536, so
        /// all are negative, running from -20319 to -10254. Nothing writes to it after the static
        /// constructor, so concurrent Convert calls only read it.
        /// </summary>
        static readonly Dictionary<int, string> CodeCollections;

        /// <summary>
        /// A duplicate key would make Add throw, so the type initializer would fail and every later
        /// use of CHS2PinYin would throw TypeInitializationException.
        /// </summary>
        static CHS2PinYin()
        {
            Dictionary<int, string> chartable = new Dictionary<int, string>();
            // Each key begins a range that ends one below the next key. Example: bytes 176 and 161
            // give 176*256+161-65536 = -20319, the lowest key, which maps to "a"; -20318 has no
            // key, so Convert walks down to -20319 and also emits "a".
            chartable.Add(-20319, "a");
            // Covers -20317 through -20305, since "an" starts at -20304.
            chartable.Add(-20317, "ai");
            chartable.Add(-20304, "an");
            chartable.Add(-20295, "ang");
            chartable.Add(-20292, "ao");

            // Covers -20283 through -20266, since "bai" starts at -20265.
            chartable.Add(-20283, "ba");
            chartable.Add(-20265, "bai");
            chartable.Add(-20257, "ban");
            chartable.Add(-20242, "bang");
            chartable.Add(-20230, "bao");
            // The step from "bao" at -20230 to here is wide, so "bao" covers -20230 through
            // -20052.
            chartable.Add(-20051, "bei");
            chartable.Add(-20036, "ben");
            chartable.Add(-20032, "beng");
            chartable.Add(-20026, "bi");
            chartable.Add(-20002, "bian");
            chartable.Add(-19990, "biao");
            chartable.Add(-19986, "bie");
            chartable.Add(-19982, "bin");
            chartable.Add(-19976, "bing");
            chartable.Add(-19805, "bo");
            chartable.Add(-19784, "bu");

            // A range one code wide: "cai" starts at the next value, -19774.
            chartable.Add(-19775, "ca");
            chartable.Add(-19774, "cai");
            chartable.Add(-19763, "can");
            chartable.Add(-19756, "cang");
            chartable.Add(-19751, "cao");
            chartable.Add(-19746, "ce");
            chartable.Add(-19741, "ceng");
            chartable.Add(-19739, "cha");
            chartable.Add(-19728, "chai");
            chartable.Add(-19725, "chan");
            chartable.Add(-19715, "chang");
            // "chang" therefore covers -19715 through -19541.
            chartable.Add(-19540, "chao");
            chartable.Add(-19531, "che");
            chartable.Add(-19525, "chen");
            chartable.Add(-19515, "cheng");
            chartable.Add(-19500, "chi");
            chartable.Add(-19484, "chong");
            chartable.Add(-19479, "chou");
            chartable.Add(-19467, "chu");
            chartable.Add(-19289, "chuai");
            chartable.Add(-19288, "chuan");
            chartable.Add(-19281, "chuang");
            chartable.Add(-19275, "chui");
            chartable.Add(-19270, "chun");
            chartable.Add(-19263, "chuo");
            chartable.Add(-19261, "ci");
            chartable.Add(-19249, "cong");
            chartable.Add(-19243, "cou");
            chartable.Add(-19242, "cu");
            chartable.Add(-19238, "cuan");
            chartable.Add(-19235, "cui");
            chartable.Add(-19227, "cun");
            chartable.Add(-19224, "cuo");

            // Covers -19218 through -19213, since "dai" starts at -19212.
            chartable.Add(-19218, "da");
            chartable.Add(-19212, "dai");
            chartable.Add(-19038, "dan");
            chartable.Add(-19023, "dang");
            chartable.Add(-19018, "dao");
            chartable.Add(-19006, "de");
            chartable.Add(-19003, "deng");
            chartable.Add(-18996, "di");
            chartable.Add(-18977, "dian");
            chartable.Add(-18961, "diao");
            chartable.Add(-18952, "die");
            chartable.Add(-18783, "ding");
            chartable.Add(-18774, "diu");
            chartable.Add(-18773, "dong");
            chartable.Add(-18763, "dou");
            chartable.Add(-18756, "du");
            chartable.Add(-18741, "duan");
            chartable.Add(-18735, "dui");
            chartable.Add(-18731, "dun");
            chartable.Add(-18722, "duo");

            // "e" covers -18710 through -18698, "en" only -18697, and "er" -18696 through -18527,
            // up to where "fa" begins.
            chartable.Add(-18710, "e");
            chartable.Add(-18697, "en");
            chartable.Add(-18696, "er");

            chartable.Add(-18526, "fa");
            chartable.Add(-18518, "fan");
            chartable.Add(-18501, "fang");
            chartable.Add(-18490, "fei");
            chartable.Add(-18478, "fen");
            chartable.Add(-18463, "feng");
            chartable.Add(-18448, "fo");
            chartable.Add(-18447, "fou");
            // Covers -18446 through -18240, since "ga" starts at -18239.
            chartable.Add(-18446, "fu");

            chartable.Add(-18239, "ga");
            chartable.Add(-18237, "gai");
            chartable.Add(-18231, "gan");
            chartable.Add(-18220, "gang");
            chartable.Add(-18211, "gao");
            chartable.Add(-18201, "ge");
            chartable.Add(-18184, "gei");
            chartable.Add(-18183, "gen");
            chartable.Add(-18181, "geng");
            chartable.Add(-18012, "gong");
            chartable.Add(-17997, "gou");
            chartable.Add(-17988, "gu");
            chartable.Add(-17970, "gua");
            chartable.Add(-17964, "guai");
            chartable.Add(-17961, "guan");
            chartable.Add(-17950, "guang");
            chartable.Add(-17947, "gui");
            chartable.Add(-17931, "gun");
            chartable.Add(-17928, "guo");

            // Covers -17922 through -17760, since "hai" starts at -17759.
            chartable.Add(-17922, "ha");
            chartable.Add(-17759, "hai");
            chartable.Add(-17752, "han");
            chartable.Add(-17733, "hang");
            chartable.Add(-17730, "hao");
            chartable.Add(-17721, "he");
            chartable.Add(-17703, "hei");
            chartable.Add(-17701, "hen");
            chartable.Add(-17697, "heng");
            chartable.Add(-17692, "hong");
            chartable.Add(-17683, "hou");
            chartable.Add(-17676, "hu");
            chartable.Add(-17496, "hua");
            chartable.Add(-17487, "huai");
            chartable.Add(-17482, "huan");
            chartable.Add(-17468, "huang");
            chartable.Add(-17454, "hui");
            chartable.Add(-17433, "hun");
            chartable.Add(-17427, "huo");

            // Covers -17417 through -17203, since "jia" starts at -17202.
            chartable.Add(-17417, "ji");
            chartable.Add(-17202, "jia");
            chartable.Add(-17185, "jian");
            chartable.Add(-16983, "jiang");
            chartable.Add(-16970, "jiao");
            chartable.Add(-16942, "jie");
            chartable.Add(-16915, "jin");
            chartable.Add(-16733, "jing");
            chartable.Add(-16708, "jiong");
            chartable.Add(-16706, "jiu");
            chartable.Add(-16689, "ju");
            chartable.Add(-16664, "juan");
            chartable.Add(-16657, "jue");
            chartable.Add(-16647, "jun");

            // Covers -16474 through -16471, since "kai" starts at -16470.
            chartable.Add(-16474, "ka");
            chartable.Add(-16470, "kai");
            chartable.Add(-16465, "kan");
            chartable.Add(-16459, "kang");
            chartable.Add(-16452, "kao");
            chartable.Add(-16448, "ke");
            chartable.Add(-16433, "ken");
            chartable.Add(-16429, "keng");
            chartable.Add(-16427, "kong");
            chartable.Add(-16423, "kou");
            chartable.Add(-16419, "ku");
            chartable.Add(-16412, "kua");
            chartable.Add(-16407, "kuai");
            chartable.Add(-16403, "kuan");
            chartable.Add(-16401, "kuang");
            chartable.Add(-16393, "kui");
            chartable.Add(-16220, "kun");
            chartable.Add(-16216, "kuo");

            // Covers -16212 through -16206, since "lai" starts at -16205.
            chartable.Add(-16212, "la");
            chartable.Add(-16205, "lai");
            chartable.Add(-16202, "lan");
            chartable.Add(-16187, "lang");
            chartable.Add(-16180, "lao");
            chartable.Add(-16171, "le");
            chartable.Add(-16169, "lei");
            chartable.Add(-16158, "leng");
            chartable.Add(-16155, "li");
            chartable.Add(-15959, "lia");
            chartable.Add(-15958, "lian");
            chartable.Add(-15944, "liang");
            chartable.Add(-15933, "liao");
            chartable.Add(-15920, "lie");
            chartable.Add(-15915, "lin");
            chartable.Add(-15903, "ling");
            chartable.Add(-15889, "liu");
            chartable.Add(-15878, "long");
            chartable.Add(-15707, "lou");
            chartable.Add(-15701, "lu");
            // Its key lies between those of "lu" and "luan"; only key values matter for lookup,
            // not the order of the Add calls.
            chartable.Add(-15681, "lv");
            chartable.Add(-15667, "luan");
            chartable.Add(-15661, "lue");
            chartable.Add(-15659, "lun");
            chartable.Add(-15652, "luo");

            // Covers -15640 through -15632, since "mai" starts at -15631.
            chartable.Add(-15640, "ma");
            chartable.Add(-15631, "mai");
            chartable.Add(-15625, "man");
            chartable.Add(-15454, "mang");
            chartable.Add(-15448, "mao");
            chartable.Add(-15436, "me");
            chartable.Add(-15435, "mei");
            chartable.Add(-15419, "men");
            chartable.Add(-15416, "meng");
            chartable.Add(-15408, "mi");
            chartable.Add(-15394, "mian");
            chartable.Add(-15385, "miao");
            chartable.Add(-15377, "mie");
            chartable.Add(-15375, "min");
            chartable.Add(-15369, "ming");
            chartable.Add(-15363, "miu");
            chartable.Add(-15362, "mo");
            chartable.Add(-15183, "mou");
            chartable.Add(-15180, "mu");

            chartable.Add(-15165, "na");
            chartable.Add(-15158, "nai");
            chartable.Add(-15153, "nan");
            chartable.Add(-15150, "nang");
            chartable.Add(-15149, "nao");
            chartable.Add(-15144, "ne");
            chartable.Add(-15143, "nei");
            chartable.Add(-15141, "nen");
            chartable.Add(-15140, "neng");
            // Covers -15139 through -15129, since "nian" starts at -15128.
            chartable.Add(-15139, "ni");
            chartable.Add(-15128, "nian");
            chartable.Add(-15121, "niang");
            chartable.Add(-15119, "niao");
            chartable.Add(-15117, "nie");
            chartable.Add(-15110, "nin");
            chartable.Add(-15109, "ning");
            chartable.Add(-14941, "niu");
            chartable.Add(-14937, "nong");
            chartable.Add(-14933, "nu");
            chartable.Add(-14930, "nv");
            chartable.Add(-14929, "nuan");
            chartable.Add(-14928, "nue");
            chartable.Add(-14926, "nuo");

            // "o" is a single code, -14922; "ou" covers -14921 through -14915.
            chartable.Add(-14922, "o");
            chartable.Add(-14921, "ou");

            chartable.Add(-14914, "pa");
            chartable.Add(-14908, "pai");
            chartable.Add(-14902, "pan");
            chartable.Add(-14894, "pang");
            chartable.Add(-14889, "pao");
            chartable.Add(-14882, "pei");
            chartable.Add(-14873, "pen");
            chartable.Add(-14871, "peng");
            chartable.Add(-14857, "pi");
            chartable.Add(-14678, "pian");
            chartable.Add(-14674, "piao");
            chartable.Add(-14670, "pie");
            chartable.Add(-14668, "pin");
            chartable.Add(-14663, "ping");
            chartable.Add(-14654, "po");
            chartable.Add(-14645, "pu");

            // Covers -14630 through -14595, since "qia" starts at -14594.
            chartable.Add(-14630, "qi");
            chartable.Add(-14594, "qia");
            chartable.Add(-14429, "qian");
            chartable.Add(-14407, "qiang");
            chartable.Add(-14399, "qiao");
            chartable.Add(-14384, "qie");
            chartable.Add(-14379, "qin");
            chartable.Add(-14368, "qing");
            chartable.Add(-14355, "qiong");
            chartable.Add(-14353, "qiu");
            chartable.Add(-14345, "qu");
            chartable.Add(-14170, "quan");
            chartable.Add(-14159, "que");
            chartable.Add(-14151, "qun");

            // Covers -14149 through -14146, since "rang" starts at -14145.
            chartable.Add(-14149, "ran");
            chartable.Add(-14145, "rang");
            chartable.Add(-14140, "rao");
            chartable.Add(-14137, "re");
            chartable.Add(-14135, "ren");
            chartable.Add(-14125, "reng");
            chartable.Add(-14123, "ri");
            chartable.Add(-14122, "rong");
            chartable.Add(-14112, "rou");
            chartable.Add(-14109, "ru");
            chartable.Add(-14099, "ruan");
            chartable.Add(-14097, "rui");
            chartable.Add(-14094, "run");
            chartable.Add(-14092, "ruo");

            chartable.Add(-14090, "sa");
            chartable.Add(-14087, "sai");
            chartable.Add(-14083, "san");
            chartable.Add(-13917, "sang");
            chartable.Add(-13914, "sao");
            chartable.Add(-13910, "se");
            chartable.Add(-13907, "sen");
            chartable.Add(-13906, "seng");
            chartable.Add(-13905, "sha");
            chartable.Add(-13896, "shai");
            chartable.Add(-13894, "shan");
            chartable.Add(-13878, "shang");
            chartable.Add(-13870, "shao");
            chartable.Add(-13859, "she");
            chartable.Add(-13847, "shen");
            chartable.Add(-13831, "sheng");
            // Covers -13658 through -13612, since "shou" starts at -13611.
            chartable.Add(-13658, "shi");
            chartable.Add(-13611, "shou");
            chartable.Add(-13601, "shu");
            chartable.Add(-13406, "shua");
            chartable.Add(-13404, "shuai");
            chartable.Add(-13400, "shuan");
            chartable.Add(-13398, "shuang");
            chartable.Add(-13395, "shui");
            chartable.Add(-13391, "shun");
            chartable.Add(-13387, "shuo");
            chartable.Add(-13383, "si");
            chartable.Add(-13367, "song");
            chartable.Add(-13359, "sou");
            chartable.Add(-13356, "su");
            chartable.Add(-13343, "suan");
            chartable.Add(-13340, "sui");
            chartable.Add(-13329, "sun");
            chartable.Add(-13326, "suo");

            // Covers -13318 through -13148, since "tai" starts at -13147.
            chartable.Add(-13318, "ta");
            chartable.Add(-13147, "tai");
            chartable.Add(-13138, "tan");
            chartable.Add(-13120, "tang");
            chartable.Add(-13107, "tao");
            chartable.Add(-13096, "te");
            chartable.Add(-13095, "teng");
            chartable.Add(-13091, "ti");
            chartable.Add(-13076, "tian");
            chartable.Add(-13068, "tiao");
            chartable.Add(-13063, "tie");
            chartable.Add(-13060, "ting");
            chartable.Add(-12888, "tong");
            chartable.Add(-12875, "tou");
            chartable.Add(-12871, "tu");
            chartable.Add(-12860, "tuan");
            chartable.Add(-12858, "tui");
            chartable.Add(-12852, "tun");
            chartable.Add(-12849, "tuo");

            chartable.Add(-12838, "wa");
            chartable.Add(-12831, "wai");
            chartable.Add(-12829, "wan");
            chartable.Add(-12812, "wang");
            chartable.Add(-12802, "wei");
            chartable.Add(-12607, "wen");
            chartable.Add(-12597, "weng");
            chartable.Add(-12594, "wo");
            chartable.Add(-12585, "wu");

            // Covers -12556 through -12360, since "xia" starts at -12359.
            chartable.Add(-12556, "xi");
            chartable.Add(-12359, "xia");
            chartable.Add(-12346, "xian");
            chartable.Add(-12320, "xiang");
            chartable.Add(-12300, "xiao");
            chartable.Add(-12120, "xie");
            chartable.Add(-12099, "xin");
            chartable.Add(-12089, "xing");
            chartable.Add(-12074, "xiong");
            chartable.Add(-12067, "xiu");
            chartable.Add(-12058, "xu");
            chartable.Add(-12039, "xuan");
            chartable.Add(-11867, "xue");
            chartable.Add(-11861, "xun");

            // Covers -11847 through -11832, since "yan" starts at -11831.
            chartable.Add(-11847, "ya");
            chartable.Add(-11831, "yan");
            chartable.Add(-11798, "yang");
            chartable.Add(-11781, "yao");
            chartable.Add(-11604, "ye");
            chartable.Add(-11589, "yi");
            chartable.Add(-11536, "yin");
            chartable.Add(-11358, "ying");
            chartable.Add(-11340, "yo");
            chartable.Add(-11339, "yong");
            chartable.Add(-11324, "you");
            chartable.Add(-11303, "yu");
            chartable.Add(-11097, "yuan");
            chartable.Add(-11077, "yue");
            chartable.Add(-11067, "yun");

            // Covers -11055 through -11053, since "zai" starts at -11052.
            chartable.Add(-11055, "za");
            chartable.Add(-11052, "zai");
            chartable.Add(-11045, "zan");
            chartable.Add(-11041, "zang");
            chartable.Add(-11038, "zao");
            chartable.Add(-11024, "ze");
            chartable.Add(-11020, "zei");
            chartable.Add(-11019, "zen");
            chartable.Add(-11018, "zeng");
            chartable.Add(-11014, "zha");
            chartable.Add(-10838, "zhai");
            chartable.Add(-10832, "zhan");
            chartable.Add(-10815, "zhang");
            chartable.Add(-10800, "zhao");
            chartable.Add(-10790, "zhe");
            chartable.Add(-10780, "zhen");
            chartable.Add(-10764, "zheng");
            chartable.Add(-10587, "zhi");
            chartable.Add(-10544, "zhong");
            chartable.Add(-10533, "zhou");
            chartable.Add(-10519, "zhu");
            chartable.Add(-10331, "zhua");
            chartable.Add(-10329, "zhuai");
            chartable.Add(-10328, "zhuan");
            chartable.Add(-10322, "zhuang");
            chartable.Add(-10315, "zhui");
            chartable.Add(-10309, "zhun");
            chartable.Add(-10307, "zhuo");
            chartable.Add(-10296, "zi");
            chartable.Add(-10281, "zong");
            chartable.Add(-10274, "zou");
            chartable.Add(-10270, "zu");
            chartable.Add(-10262, "zuan");
            chartable.Add(-10260, "zui");
            // Covers -10256 and -10255, since "zuo" starts at -10254.
            chartable.Add(-10256, "zun");
            // The largest key. Its range runs to -10247 (D7F9), Convert's upper bound, and codes
            // above that are copied through unconverted.
            chartable.Add(-10254, "zuo");

            // Assigned only after every Add succeeds, so the static field never holds a partly
            // filled table.
            CodeCollections = chartable;
        }

        /// <summary>
        /// The encoding name is resolved again for every character, and a name the runtime cannot
        /// resolve throws. A null txt throws at Trim; an empty or all-whitespace string returns an
        /// empty string.
        /// </summary>
        public static string Convert(string txt, string encoding = "gbk") {
            // Removes only leading and trailing whitespace; inner spaces encode to one byte and
            // are copied.
            txt = txt.Trim();
            byte[] bytes = new byte[2];
            StringBuilder builder = new StringBuilder();
            int code = 0;
            int high = 0;
            int low = 0;
            char[] chars = txt.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                // Replaces the initial two-element array on each pass, so its length reflects the
                // current character alone.
                bytes = System.Text.Encoding.GetEncoding(encoding).GetBytes(chars[i].ToString());
                // A one-byte result is copied as is, keeping its case, so letters and digits pass
                // through between syllables.
                if (bytes.Length == 1)
                {
                    builder.Append(chars[i].ToString());
                }
                else
                {
                    // Only the first two bytes are read; if an encoding yields three bytes for a
                    // character, the third is ignored.
                    high = (int)bytes[0];
                    low = (int)bytes[1];
                    // Two bytes always give a value from -65536 to -1. Example: bytes 215 and 249
                    // give 215*256+249-65536 = -10247, the upper bound.
                    code = high * 256 + low - 65536;
                    // Codes above -10247 or below -20319 leave the original character in the
                    // output. Example: bytes 216 and 64 give 55360-65536 = -10176, above the
                    // bound, so that character is copied unchanged.
                    if (code > -10247 || code < -20319)
                    {
                        builder.Append(chars[i]);
                    }
                    else
                    {
                        if (!CodeCollections.ContainsKey(code))
                        {
                            // Walks downward from the code and stops at the first key found.
                            // Because -20319 is a key and the code is at least -20319, the loop
                            // always reaches a key and breaks; j <= 0 never ends it. Example:
                            // -20318 checks -20318, then -20319, and emits "a". Inside a wide
                            // range such as "bao" (-20230 through -20052), a code can take up to
                            // 178 lookups.
                            for (int j = code; j <= 0; j--)
                            {
                                if (CodeCollections.ContainsKey(j))
                                {
                                    builder.Append(CodeCollections[j]);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // An exact key hit is the first code of a range.
                            builder.Append(CodeCollections[code]);
                        }
                    }
                }
            }
            // Syllables run together with no spacing, so characters mapping to "xi" then "an" read
            // the same as a single "xian".
            return builder.ToString();
        }
    }

}
