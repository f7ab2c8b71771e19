#region Using


#endregion

namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    /// <summary>
    /// 常量
    /// 包含：消息、字号
    /// </summary>
    public class Constant
    {
        /// <summary>
        /// Every member is const, so the values are read through the type and an instance is never
        /// needed.
        /// </summary>
        public Constant()
        {

        }
        /// <summary>
        /// Message texts shown to the user; changing them changes what the user sees.
        /// </summary>
        public const string ClientError = "程序发生异常错误.";
        public const string ServerError = "服务器端发生异常错误，请稍微重试.";
        public const string FormInfor = "信息提醒窗口";
        /// <summary>
        /// Holds the default password as a plain compile-time value.
        /// </summary>
        public const string DefaultPwd = "666666";

        /// <summary>
        /// 五号字号，磅数（普通字符）
        /// </summary>
        public const double FiveFont_Point = 10.5;
        /// <summary>
        /// 四号字号，磅数（长字符）
        /// </summary>
        public const double FourFont_Point = 14.0;
        /// <summary>
        /// 三号字号，磅数（长字符）
        /// </summary>
        public const double ThreeFont_Point = 16.0;
        /// <summary>
        /// 二号字号，磅数
        /// </summary>
        public const double TwoFont_Point = 22.0;
        /// <summary>
        /// 一号字号，磅数（默认表格外部）
        /// </summary>
        public const double OneFont_Point = 26.0;

        /// <summary>
        /// 小一号字号，磅数（例如标题）
        /// </summary>
        public const double SmallOneFont_Point = 24.0;
        /// <summary>
        /// 小二字号，磅数（广字符）
        /// </summary>
        public const double SmallTwoFont_Point = 18.0;
        /// <summary>
        /// 小四字号，磅数（广字符）
        /// </summary>
        public const double SmallFourFont_Point = 12.0;

        /// <summary>
        /// 五号字号，物理宽度
        /// </summary>
        public const double FiveFont_Phy = 3.79;
        /// <summary>
        /// 四号字号，物理宽度
        /// </summary>
        public const double FourFont_Phy = 4.931;
        /// <summary>
        /// 三号字号，物理宽度
        /// </summary>
        public const double ThreeFont_Phy = 5.547;
        /// <summary>
        /// 二号字号，物理宽度
        /// </summary>
        public const double TwoFont_Phy = 7.397;
        /// <summary>
        /// 一号字号，物理宽度
        /// </summary>
        public const double OneFont_Phy = 9.657;
        /// <summary>
        /// 字号为小一的物理宽度
        /// </summary>
        public const double SmallOneFont_Phy = 8.424;
        /// <summary>
        /// 字号为小二的物理宽度
        /// </summary>
        public const double SmallTwoFont_Phy = 6.369;
        /// <summary>
        /// 字号为小四的物理宽度
        /// </summary>
        public const double SmallFourFont_Phy = 4.246;
    }
}
