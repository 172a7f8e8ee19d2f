/*
 * Defines the byte sizes of the two packet header layouts, structs holding their fields, and a
 * builder for the 10-byte header. Both layouts begin with the 4-byte sign and the 1-byte type.
 * These are followed by a 4-byte length at offset 5, which the receive filters read as the body
 * size.
 */
using System;
using System.IO;

namespace Fenralia.Platform.Core.Protocols
{
    public static class NetHead
    {
        public const int PACKETHEADLENGTH = 23;
        public const int PACKETHEAD2LENGTH = 10;
        public const int SIGNLENGTH = 4;
        public const int INTLENGTH = 4;
        public const int TYPELENGTH = 1;
        public const int BYTELENGTH = 1;

        /// <summary>
        /// Counting the bool as one byte, the fields sum to 4+1+4+4+4+4+1+1 = 23 bytes
        /// (PACKETHEADLENGTH), in the order Package1ReceiveFilter reads them.
        /// </summary>
        public struct stPacketHead
        {
            private uint _sign;
            private byte _headtype;         //包头类型0--大头，1--小头
            public uint _len;               //长度 大LL小LL
            public uint _packetNo;          //编号
            public uint _MyRecvNewNo;       //最近接收到的对方编号 大uu小uu
            public uint _specialPacketSign; //接收特殊包协议用到的编号
            public byte _method;            //接收特殊包协议用到的标志位 0x0a表示登录，0x0b表示绘制地图，0x10表示心跳包，其他默认值为0
            public bool _bCommonPacket;     //是否普通包

            public void Init()
            {
                // This is the same sign value that DynamicHeaderReceiveFilter checks for.
                _sign = 0xAABBCCDD;
                _headtype = 0; //包头类型0--大头，1--小头
                _len = 0;
                _packetNo = 0;
                _MyRecvNewNo = 0;
                _specialPacketSign = 0xAABB0001;
                _method = 0;
                _bCommonPacket = true;
            }


        };

        /// <summary>
        /// The fields sum to 4+1+4+1 = 10 bytes, which is PACKETHEAD2LENGTH.
        /// </summary>
        public struct stPacketHead2
        {
            private uint _sign;
            private byte _headtype;         //包头类型0--大头，1--小头
            public uint _len;               //长度 大LL小LL
            public byte _method;            //接收特殊包协议用到的标志位 0x0a表示请求公告，其他默认值为0

            public void Init()
            {
                _sign = 0xAABBCCDD;
                _headtype = 1; //包头类型0--大头，1--小头
                _len = 0;
                _method = 0;
            }

            /// <summary>
            /// Builds the 10-byte header, followed by extendData when it is given. The len argument
            /// is written as-is, and receivers take the next len bytes after the header as the
            /// body. BitConverter writes the integers in the machine's byte order.
            /// </summary>
            public static byte[] MakeBytes(uint len, byte method,byte[] extendData=null)
            {
                stPacketHead2 packet = new stPacketHead2();
                packet.Init();
                
                packet._len = len;
                packet._method = method;

                using (MemoryStream ms = new MemoryStream())
                {
                    ms.SetLength(0);
                    ms.Write(BitConverter.GetBytes(packet._sign), 0, 4);
                    ms.WriteByte(packet._headtype);
                    ms.Write(BitConverter.GetBytes(packet._len), 0, 4);
                    ms.WriteByte(packet._method);
                    if (extendData != null)
                    {
                        ms.Write(extendData, 0, extendData.Length);
                    }
                    return ms.ToArray();
                }
            }
        };
    }
}
