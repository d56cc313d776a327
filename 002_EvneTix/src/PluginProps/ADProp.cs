namespace PluginProps
{
    /// <summary>
    /// 位置常量
    /// 左，上，右，下，垂直居中，水平居中，居中
    /// 位置组合时用或运算(|)
    /// </summary>
    public enum AdPos
    {
        /// <summary>
        /// 左
        /// </summary>
        LEFT = 1,
        /// <summary>
        /// 上
        /// </summary>
        TOP = 1 << 1,
        /// <summary>
        /// 右
        /// </summary>
        RIGHT = 1 << 2,
        /// <summary>
        /// 下
        /// </summary>
        BOTTOM = 1 << 3,
        /// <summary>
        /// 垂直居中
        /// </summary>
        CENTER_VERTICAL = 1 << 4,
        /// <summary>
        /// 水平居中
        /// </summary>
        CENTER_HORIZONTAL = 1 << 5,
        /// <summary>
        /// 居中
        /// </summary>
        CENTER = 1 << 6
    }

    /// <summary>
    /// 专门加的位置活动类型
    /// </summary>
    public enum AdUserPos
    {
        /// <summary>
        /// Each value ORs two single-bit AdPos flags, for example TOPLEFT = 1|2 = 3 and BOTTOMRIGHT
        /// = 4|8 = 12.
        /// </summary>
        TOPLEFT = (int)(AdPos.LEFT | AdPos.TOP),
        TOP = (int)(AdPos.CENTER_HORIZONTAL | AdPos.TOP),
        TOPRIGHT = (int)(AdPos.TOP | AdPos.RIGHT),
        LEFT = (int)(AdPos.LEFT | AdPos.CENTER_VERTICAL),
        /// <summary>
        /// CENTER is 32|16 = 48. It does not use AdPos.CENTER (64), so the two CENTER values
        /// differ.
        /// </summary>
        CENTER = (int)(AdPos.CENTER_HORIZONTAL | AdPos.CENTER_VERTICAL),
        RIGHT = (int)(AdPos.RIGHT | AdPos.CENTER_VERTICAL),
        BOTTOMLEFT = (int)(AdPos.LEFT | AdPos.BOTTOM),
        BOTTOM = (int)(AdPos.CENTER_HORIZONTAL | AdPos.BOTTOM),
        BOTTOMRIGHT = (int)(AdPos.RIGHT | AdPos.BOTTOM)
    }

    /// <summary>
    /// 广告的类型：Banner条状、正方形
    /// </summary>
    public enum AdType
    {
        /// <summary>
        /// banner条幅小广告
        /// </summary>
        BANNER = 1,
        /// <summary>
        /// square正方形
        /// </summary>
        SQUARE,
        /// <summary>
        /// 728x90 排行版 平板/pc
        /// </summary>
        LEADERBOARD,
        /// <summary>
        /// 320x100 推荐 大横幅广告 平板
        /// </summary>
        LARGEBANNER,
        /// <summary>
        /// 320x50*dp/160pdi 智能横幅广告 32-720x90*dp/160pdi 768x90*dp/160pdi
        /// </summary>
        SMARTBANNER
    }

    /// <summary>
    /// 自定义过来的位置类型，会进行类型转换
    /// </summary>
    public enum AdUserType
    {
        /// <summary>
        /// These values equal AdType's (BANNER 1, SQUARE 2), so casting between the two enums keeps
        /// the meaning.
        /// </summary>
        BANNER = (int)AdType.BANNER,
        SQUARE = (int)AdType.SQUARE
    }

    /// <summary>
    /// 储金类型
    /// 
    /// 原生扩充了常量值
    /// </summary>
    public enum InAppType
    {
        /// <summary>
        /// 未支付
        /// </summary>
        InAppNoPayment = 0,
        /// <summary>
        /// 不购买
        /// </summary>
        InAppNoWantToBuy = 1,
        /// <summary>
        /// 购买
        /// </summary>
        InAppWantToBuy = 2,
        /// <summary>
        /// 购买失败
        /// </summary>
        InAppFailed = 3,
        /// <summary>
        /// 回复
        /// </summary>
        InAppRestored = 4,
        /// <summary>
        /// 回复失败
        /// </summary>
        InAppRestoredFailed = 5,
        /// <summary>
        /// 购买成功
        /// </summary>
        InAppBuyed = 6,
        /// <summary>
        /// 退款
        /// </summary>
        InAppRefound = 7,
        /// <summary>
        /// 待支付
        /// </summary>
        InAppPending = 8
    }

    /// <summary>
    /// 时间单位，秒、分、小时、天、周、月、年
    /// </summary>
    public enum CalendarUnit
    {
        /// <summary>
        /// Each unit is a single bit starting at 0x4, so values can be combined with |. Week
        /// (0x100) comes after Second, so the bit order does not follow unit size.
        /// </summary>
        Year = 0x4,
        Month = 0x8,
        Day = 0x10,
        Hour = 0x20,
        Minute = 0x40,
        Second = 0x80,
        Week = 0x100
    }
}
