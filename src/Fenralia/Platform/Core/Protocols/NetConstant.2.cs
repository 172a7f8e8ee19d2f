namespace Fenralia.Platform.Core.Protocols
{
    /// <summary>
    /// 网络传输的相关常量
    /// </summary>
    public static class NetConstant
    {
        /// <summary>
        /// 正常消息包的包头标志
        /// </summary>
        public const uint PACKHEAD = 0xAABBCCDD;
        
        /// <summary>
        /// Every head here, PACKHEAD included, shares the high word 0xAABB, and only the low word
        /// tells them apart.
        /// </summary>
        public const uint NOTHINGDOHEAD = 0xAABB0001;						//无用包
        /// <summary>
        /// The close request and the close acknowledgement work as a pair, 0x0002 followed by
        /// 0x0003.
        /// </summary>
        public const uint PACEREQCLOSEHEAD = 0xAABB0002;				//关闭连接请求的包头，用于告知对方我要断开连接了

        public const uint PACKACKCLOSEHEAD = 0xAABB0003;				//同意关闭连接确认的包头，用于收到关闭连接请求后回复给对方端

        public const uint NOTIFYPEERHEAD = 0xAABB0004;						//用于通知关闭的包头

        /// <summary>
        /// 客户端通知服务器重连，并提交上次的包序列号
        /// </summary>
        public const uint RECONNECTHEAD = 0xAABB0005;      //用于重连请求的包头

        /// <summary>
        /// 服务器返回成功标志
        /// </summary>
        public const uint RECONNECTSUCHEAD = 0xAABB0006;      //用于重连成功返回的包头

        /// <summary>
        /// 服务器返回失败标志，客户端应该用做关闭本连接
        /// </summary>
        public const uint RECONNECTFAILEDHEAD = 0xAABB0007;   //用于重连失败返回的包头

        /// <summary>
        /// 由于客户端服务器的包序列对应出现了问题，则强制约定由客户端发起FullNewHead，请求服务器同步包序列
        /// </summary>
        public const uint FULLNEWHEAD = 0xAABB0008;           //客户端通知服务器强制使用newhead的包头

        /// <summary>
        /// 用于强制使用newhead时，服务器返回的确认包头，并且发送该包后再发服务器下一个应该发送的消息，即询问消息
        /// </summary>
        public const uint RECVNEWPACKNOHEAD = 0xAABB0009;     //用于服务器返回的确认包头

        /// <summary>
        /// 服务器回复确认包后，客户端再次发送，请求消息的头
        /// </summary>
        public const uint ASKNEWPACKNOHEAD = 0xAABB000A;      //用于询问消息的包头

        /// <summary>
        /// Equals ASKNEWPACKNOHEAD plus one, which puts it just past the last special head defined
        /// above.
        /// </summary>
        public const uint SPECIALMAXHEAD = 0xAABB000B;

        /// <summary>
        /// 大于2000000000的包序号认为是非法
        /// </summary>
        public const uint MAXPACKETNO = 2000000000;                     //大于这个数的包序列均认为是非法的(主要用在重连时的判定条件)

        /// <summary>
        /// 在recv接收时判断为了判断接收到的包序列号是不是递增
        /// </summary>
        public const uint PACKTNOCHA = 100000000;                       //包的序列号差值定义为：1亿

        /// <summary>
        /// 256 * 1024 = 262,144 bytes, which is 64 times the 4,096-byte RECV_BUFFER_SIZE.
        /// </summary>
        public const int DEFAULT_MSG_MAX_SIZE = 256 * 1024;		//最大允许发送消息大小

        /// <summary>
        /// 4 * 1024 = 4,096 bytes.
        /// </summary>
        public const int RECV_BUFFER_SIZE = 4 * 1024;	//接收缓冲区大小

        /// <summary>
        /// 2,048 bytes, exactly half of RECV_BUFFER_SIZE, so keep the two in step if either
        /// changes.
        /// </summary>
        public const int RECV_HALF_SIZE = 2 * 1024;

        /// <summary>
        /// 1,024 bytes, a quarter of RECV_BUFFER_SIZE and half of RECV_HALF_SIZE.
        /// </summary>
        public const int RECV_SWITCH_SIZE = 1024;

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
