namespace Fenralia.Platform.Core.Protocols
{
    /// <summary>
    /// 内部使用的常量数据
    /// 这些常量key必须都大于2,其中 0,1 不能作为head值的
    /// </summary>
    public static class NetConstant
    {
        // 没有head的，这个head不会发送出去，只有收信的时候有时候会自动转换为这个
        public const uint NOTHINGDOHEAD = 2864381953;

        /// <summary>
        /// This head sits outside the 2864381953 to 2864381963 block of control heads, so it cannot
        /// be mistaken for one of them.
        /// </summary>
        public const uint PACKHEAD = 2864434397;

        // 握手请求，同意可以close连接了
        public const uint PACEREQCLOSEHEAD = 2864381954;

        // 确认可以关闭了
        public const uint PACKACKCLOSEHEAD = 2864381955;

        // 通知对方等待,发送者在close连接前会发送这个指令
        public const uint NOTIFYPEERHEAD = 2864381956;

        // 发出请求，请求重联 和特征值 LOCALNO
        public const uint RECONNECTHEAD = 2864381957;

        // 恢复收信成功 和特征值 LOCALNO
        public const uint RECONNECTSUCHEAD = 2864381958;

        // 恢复收信失败 和特征值 LOCALNO
        public const uint RECONNECTFAILEDHEAD = 2864381959;

        // 全新的开始，根据特征值 之前的缓存全部清空，特征值 多加1 (OR200  OR200=0)。
        public const uint FULLNEWHEAD = 2864381960;

        // 发送接收的包号 十位特征值。
        public const uint RECVNEWPACKNOHEAD = 2864381961;

        // 发送获取某某包,
        public const uint ASKNEWPACKNOHEAD = 2864381962;

        // 0~1 以后就是特殊包的我的定义值.
        public const uint SPECIALMAXHEAD = 2864381963;

        // 数据包最大号
        public const uint MAXPACKETNO = 2000000000;

        // 计算协议的时候需要加上的
        public const uint PACKTNOCHA = 100000000;

        /// <summary>
        /// 256 * 1024 = 262144 bytes; the session allocates both its receive buffer and its local
        /// buffer at this size.
        /// </summary>
        public const int DEFAULT_MSG_MAX_SIZE = 256 * 1024;

        //每次接收的数据大小
        public const int RECV_BUFFER_SIZE = 1024 * 4;

        //是接收缓冲区大小的一半
        public const int RECV_HALF_SIZE = RECV_BUFFER_SIZE / 2;

        /// <summary>
        /// 指定切割数据时候使用池子的阈值
        /// </summary>
        public const int RECV_SWITCH_SIZE = RECV_BUFFER_SIZE / 4;

        /// <summary>
        /// 特殊包类型
        /// </summary>
        public enum eSpPack
        {
            /// <summary>
            /// 什么都不做，由上层协议处理
            /// </summary>
            eSP_NothingDo = 0,

            /// <summary>
            /// C--->S 请求断开信号，
            /// </summary>
            eSP_ReqClose = 1,


            /// <summary>
            /// s--->c 确认请求断开信号，
            /// </summary>
            eSP_AckClose = 2,

            /// <summary>
            /// S--->C 重连完成包通知客户端完成重连
            /// </summary>
            eSP_ReconnectSuc = 3,

            /// <summary>
            /// S--->C 重连失败包通知客户端关闭本连接，保证重连完成
            /// </summary>
            eSP_ReconnectFailed = 4,

            /// <summary>
            /// C--->S FullNewHead
            /// S--->C, confirme pack. 服务器返回该包确认收到FullNewHead 请求
            /// C--->S, ask handshake.
            /// </summary>
            eSP_FullNewHead = 5,
        };
    }
}
