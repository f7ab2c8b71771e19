/*
 * Maps Chinese font-size names to physical per-character widths taken from Constant.
 * RenderSizeList supplies the eight names, for example for a picker, and GetFontSize turns a
 * chosen name back into a width. The two stay consistent only while every name in the list has a
 * matching branch or is the 5号 default.
 */
using System;
using System.Collections.Generic;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    /// <summary>
    /// 字体计算辅助类
    /// </summary>
    public class CharacterSizeHelper
    {
        #region 字体类型
        /// <summary>
        /// These strings are the only names GetFontSize recognises, so renaming one changes which
        /// width a stored name resolves to.
        /// </summary>
        public const string _FiveSize = "5号字";
        public const string _FourSize = "4号字";
        public const string _ThreeSize = "3号字";
        public const string _TwoSize = "2号字";
        public const string _OneSize = "1号字";
        public const string _SmallOneSize = "小1号";
        public const string _SmallTwoSize = "小2号";
        public const string _SmallFourSize = "小4号";
        #endregion 字体类型

        #region 公共方法
        /// <summary>
        /// 获取字体大小列表
        /// </summary>
        /// <returns></returns>
        public static List<string> RenderSizeList()
        {
            // A new list is built on each call, so a caller may change it without affecting later
            // callers; the order here is the display order, not size order.
            List<string> list = new List<string>() { _FiveSize, _FourSize, _ThreeSize, _TwoSize, _OneSize, _SmallOneSize, _SmallTwoSize, _SmallFourSize };
            return list;
        }

        /// <summary>
        /// 取得字号
        /// </summary>
        /// <param name="font"></param>
        /// <returns></returns>
        public static double GetFontSize(string font)
        {
            // Width per character, used by AdjustColumnCharacterCount as gapCount × size in
            // millimetres. An unknown name falls back to the 5号 width.
            double width = Constant.FiveFont_Phy;//3.79正常5号
            // font must not be null, or Equals throws.
            if (font.Equals(_FourSize, StringComparison.OrdinalIgnoreCase))
            {
                // The branches are tested in order and the first match wins; 5号 has no branch
                // because the initial value already covers it.
                width = Constant.FourFont_Phy;
            }
            else if (font.Equals(_ThreeSize, StringComparison.OrdinalIgnoreCase))
            {
                width = Constant.ThreeFont_Phy;
            }
            else if (font.Equals(_TwoSize, StringComparison.OrdinalIgnoreCase))
            {
                width = Constant.TwoFont_Phy;
            }
            else if (font.Equals(_OneSize, StringComparison.OrdinalIgnoreCase))
            {
                width = Constant.OneFont_Phy;
            }
            else if (font.Equals(_SmallOneSize, StringComparison.OrdinalIgnoreCase))
            {
                width = Constant.SmallOneFont_Phy;
            }
            else if (font.Equals(_SmallTwoSize, StringComparison.OrdinalIgnoreCase))
            {
                width = Constant.SmallTwoFont_Phy;
            }
            else if (font.Equals(_SmallFourSize, StringComparison.OrdinalIgnoreCase))
            {
                width = Constant.SmallFourFont_Phy;
            }
            // Any name matching none of the branches, including an empty string, returns the 5号
            // width.
            return width;
        }

        /// <summary>
        /// All other members are static, so an instance carries no state.
        /// </summary>
        public CharacterSizeHelper()
        {
        }
        #endregion 公共方法        
    }
}
