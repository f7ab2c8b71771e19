namespace ElvoZa.QuickTableMaker.Client.CommonLib
{
    /// <summary>
    /// 单元格连通方向。The business layer, the header maker and the cell dialog each name the
    /// directions their own way; names of one direction share one value.
    /// </summary>
    public enum CLinkType
    {
        /// <summary>
        /// 不连通
        /// </summary>
        Normal = 0,

        /// <summary>
        /// 向上
        /// </summary>
        TopLink = 1,
        LinkUp_V = TopLink,
        向上合并 = TopLink,

        /// <summary>
        /// 向下
        /// </summary>
        DownLink = 2,
        LinkDown_V = DownLink,
        Down = DownLink,
        向下合并 = DownLink,

        /// <summary>
        /// 向左
        /// </summary>
        LeftLink = 3,
        LinkLeft_H = LeftLink,
        Left = LeftLink,
        向左合并 = LeftLink,

        /// <summary>
        /// 向右
        /// </summary>
        RightLink = 4,
        LinkRight_H = RightLink,
        Right = RightLink,
        向右合并 = RightLink,

        /// <summary>
        /// 左下
        /// </summary>
        UpLeftLink = 5,
        LinkTopLeft_H = UpLeftLink,
        LeftDown = UpLeftLink,

        /// <summary>
        /// 右下
        /// </summary>
        UpRightLink = 6,
        LinkTopRight_H = UpRightLink,
        RightDown = UpRightLink
    }
}
