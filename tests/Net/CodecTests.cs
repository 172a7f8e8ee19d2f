/*
 * Checks the byte codecs used for network data: the plain InStream/OutStream pair and the tagged
 * EProto pair. Each is written and then read back against fixed expected bytes. The file also
 * covers the shared stream pool, emoji stripping and zlib decompression of a length-prefixed body.
 * Only the pool test touches shared state, and it clears the pool before and after.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using EProto;
using Fenralia.Platform;
using Fenralia.Platform.Core;
using InOutStream;
using Xunit;

// The two codecs against the hand-checked bytes of notes/net.md §5, the stream pool and zlib.
public class CodecTests
{
    private static byte[] Hex(string hex)
    {
        // Spaces in the literals only group the fields for reading; they are removed before
        // parsing.
        return Convert.FromHexString(hex.Replace(" ", ""));
    }

    [Fact]
    public void PlainStreamWritesAndReadsLittleEndianFields()
    {
        var ins = new InStream();
        ins.WI(1);
        ins.WS("ab");
        ins.WB(true);
        // Expected bytes: int 1 as 01000000, the string as a 4-byte length 2 and then the bytes of
        // "ab", and true as the single byte 01.
        Assert.Equal(Hex("01000000 02000000 6162 01"), ins.ToArray());

        ins.WS("中");
        ins.WUTF8("é");
        // A null UTF-8 string is written so that it reads back as the empty string.
        ins.WUTF8(null);
        ins.WL(-2);
        // The 2 is the count for the int array read below, followed by its elements 7 and 8.
        ins.WI(2);
        ins.WI(7);
        ins.WI(8);
        // Sixteen floats 0 to 15 form the matrix; the reads below show column order, so m10 (row
        // 1, column 0) is 1 and m01 is 4.
        for (var i = 0; i < 16; i++)
        {
            ins.WF(i);
        }

        var outs = new OutStream(ins.ToArray());
        Assert.Equal(1, outs.RI());
        Assert.Equal("ab", outs.RS());
        Assert.True(outs.RB());
        Assert.Equal("中", outs.RS());
        Assert.Equal("é", outs.RUTF8());
        Assert.Equal("", outs.RUTF8());
        Assert.Equal(-2L, outs.RL());
        Assert.Equal(new[] { 7, 8 }, outs.ReadIntArray());
        var matrix = outs.ReadMatrix4();
        Assert.Equal(1f, matrix.m10);
        Assert.Equal(4f, matrix.m01);
        Assert.Equal(15f, matrix.m33);
        // Past the end a read gives the default.
        Assert.Equal(0, outs.RI());
        Assert.Equal("", outs.RS());
    }

    [Fact]
    public void EProtoWritesTaggedFieldsAndReadsThemBack()
    {
        var ins = new EProtoInStream();
        ins.WriteIntWithTag(5, 3);
        ins.WriteStringWithTag("ab", 1);
        ins.WriteIntArray(new[] { 1, 2 }, 7);
        ins.WriteStringArray(new[] { "ab" }, 2);
        ins.WriteStringArray(null, 2);
        ins.WriteVarSize(300);
        ins.WriteVarSize(70000);
        // Each tagged field is tag, size, payload, so 03 04 is followed by int 5. A var size below
        // 255 is one byte; otherwise it is FF plus a 16-bit value (300 = FF 2C01) or FFFFFF plus a
        // 32-bit value (70000 = FFFFFF 70110100).
        Assert.Equal(Hex("030405000000 01026162 0709020100000002000000 020401026162 020100 FF2C01 FFFFFF70110100"),
            ins.ToArray());

        var outs = new EProtoOutStream(ins);
        Assert.Equal(3, outs.ReadByte());
        Assert.Equal(4, outs.ReadByte());
        Assert.Equal(5, outs.ReadInt());
        Assert.Equal(1, outs.ReadByte());
        Assert.Equal("ab", outs.ReadString());
        Assert.Equal(7, outs.ReadByte());
        Assert.Equal(9, outs.ReadVarSize());
        var ints = new int[2];
        outs.ReadIntArray(ref ints);
        Assert.Equal(new[] { 1, 2 }, ints);
        Assert.Equal(2, outs.ReadByte());
        // Offset skips the size just read, passing over the whole string-array payload without
        // decoding it.
        outs.Offset(outs.ReadVarSize());
        Assert.Equal(2, outs.ReadByte());
        Assert.Equal(1, outs.ReadVarSize());
        List<string> strings = null;
        outs.ReadStringList(ref strings);
        Assert.Empty(strings);
        Assert.Equal(300, outs.ReadVarSize());
        Assert.Equal(70000, outs.ReadVarSize());

        // A fixed-length field keeps the whole characters that fit.
        var fixedField = new EProtoInStream();
        fixedField.WriteFixedLengthString("中文字", 5);
        // 中文 takes four GB2312 bytes; 字 would need two more than the fifth byte allows, so it is
        // dropped and the last byte is zero.
        Assert.Equal(Hex("D6D0CEC4 00"), fixedField.ToArray());
    }

    [Fact]
    public void PoolHandsBackClearedStreams()
    {
        // The pool is static, so it is cleared first to make the next Get return the stream put
        // back here.
        InOutStreamPool.Clear();
        var ins = InOutStreamPool.GetInStream();
        ins.WI(42);
        InOutStreamPool.PutInStream(ins);
        var again = InOutStreamPool.GetInStream();
        Assert.Same(ins, again);
        Assert.Equal(0, again.Length);
        Assert.Equal(0, again.Position);

        var outs = InOutStreamPool.GetOutStream();
        outs.Write(new byte[] { 1, 2, 3 }, 0, 3);
        InOutStreamPool.PutOutStream(outs);
        // A returned out stream also comes back emptied.
        Assert.Equal(0, InOutStreamPool.GetOutStream().Length);
        InOutStreamPool.Clear();
    }

    [Fact]
    public void StripEmojiCharactersRemovesListedEmojiOnly()
    {
        // The robot and the sun with its variation selector are removed, while the CJK characters
        // and ASCII letters stay.
        Assert.Equal("中倄ab", Utility.StripEmojiCharacters("中🤖倄a☀️b"));
    }

    [Fact]
    public void ZlibDecompressSkipsTheLengthAndInflates()
    {
        var body = new byte[3000];
        for (var i = 0; i < body.Length; i++)
        {
            body[i] = (byte)(i % 7);
        }

        var input = new InStream();
        // The body is prefixed with its uncompressed length as a 4-byte int, which ZlibDecompress
        // skips before inflating.
        input.WI(body.Length);
        // leaveOpen keeps input usable after the zlib stream is disposed, which is when the zlib
        // trailer is written.
        using (var zlib = new ZLibStream(input, CompressionLevel.Optimal, true))
        {
            zlib.Write(body, 0, body.Length);
        }

        var output = Utility.ZlibDecompress(input);
        // The result comes back rewound, ready to read.
        Assert.Equal(0, output.Position);
        Assert.Equal(body, output.ToArray());
    }
}
