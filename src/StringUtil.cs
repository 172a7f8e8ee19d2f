/*
 * String, time and encoding helpers. The string helpers wrap standard .NET calls and add null
 * handling in a few places. They measure or cut text by a width rule where characters below 256
 * count 1 and all others 2. The time helpers convert between DateTime and whole counts of
 * milliseconds, seconds, minutes or hours since Jan1st1970 in UTC, chosen by DateDefine. The last
 * helper passes text through a GB2312 to UTF-8 byte conversion.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

using UnityEngine;
using Blaze;

public static class StringUtil
{
    /// <summary>
    /// Compiled once and reused by StripEmojiCharacters, which removes every match.
    /// </summary>
    static readonly Regex mEmojiStrippingRegex = new Regex( @"[\u2700-\u27BF]|[\uE000-\uF8FF]|\u24C2|\uFE0F|[\uD83C-\uD83E][\uDC00-\uDFFF]" );

    public enum DateDefine
    {
        MilliSecond,
        Second,
        Minute,
        Hour,
    }

    /// <summary>
    /// A null input gives false instead of throwing; a null find is passed to string.Contains
    /// unchanged.
    /// </summary>
    public static bool Contains( string input, string find )
    {
        if( input == null )
            return  false;

        return input.Contains( find );
    }

    public static string Format( string format, params object[] args )
    {
        return string.Format( format, args );
    }

    /// <summary>
    /// Counts each UTF-16 char, not each code point: "a中" gives 1 + 2 = 3, and a character stored
    /// as a surrogate pair gives 4; null gives 0.
    /// </summary>
    public static int GetByteCount( string input )
    {
        if( input == null )
            return 0;

        int length = 0;
        for( int i = 0; i < input.Length; ++i )
        {
            if( input[i] < 256 )
                ++length;
            else
                length += 2;
        }

        return length;
    }

    public static int GetLength( string input )
    {
	    return input.Length;
    }

    public static string GetString( byte[] array )
    {
        return Encoding.UTF8.GetString ( array ) ;
    }

    public static bool RegexMatch( string pattern, string input )
    {
        return Regex.IsMatch( input, pattern );
    }

    public static string StripEmojiCharacters(string text)
    {
        return mEmojiStrippingRegex.Replace(text, string.Empty);
    }

    public static string Substring( string input, int startIndex )
    {
        return input.Substring( startIndex );
    }

    public static string Substring( string input, int startIndex, int length )
    {
        return input.Substring( startIndex, length );
    }

    /// <summary>
    /// Copies characters until the running width, counted by GetByteCount's rule, reaches length,
    /// then appends replacetxt once and stops. The check runs before each character, so the last
    /// copied character can overshoot: "ab中d" with length 3 counts 1, 2, 4 and yields "ab中" plus
    /// replacetxt. Text that ends before the limit is returned whole without replacetxt.
    /// </summary>
    public static string SubTextString(string text, int length, string replacetxt)
    {
        int count = 0;
        StringBuilder sb = new StringBuilder();
        var chare = text.ToCharArray();
        for (int i = 0; i < chare.Length; ++i)
        {
            if(count >= length)
            {
                sb.Append(replacetxt);
                break;
            }
            if( chare[i] < 256 )
                ++count;
            else
                count += 2;
            sb.Append(chare[i]);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Null input returns null rather than an empty array; by default empty entries between
    /// repeated separators are dropped.
    /// </summary>
    public static string[] Split( string value, char splitWorld, bool removeEmpty = true )
    {
        if( value == null )
            return null;

        return value.Split( new char[]{ splitWorld }, removeEmpty ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None );
    }

    /// <summary>
    /// 获取当前系统时间（自1970年1月1日UTC起）
    /// </summary>
    public static long CurrentTime( DateDefine date )
    {
        // Each unit truncates the elapsed time toward zero, so 90 seconds reads as 1 minute; an
        // unknown unit falls back to milliseconds.
        switch( date )
        {
            case DateDefine.MilliSecond :
            return ( long )( DateTime.UtcNow - Jan1st1970 ).TotalMilliseconds;

            case DateDefine.Second:
            return ( long )( DateTime.UtcNow - Jan1st1970 ).TotalSeconds;

            case DateDefine.Minute:
            return ( long )( DateTime.UtcNow - Jan1st1970 ).TotalMinutes;

            case DateDefine.Hour:
            return ( long )( DateTime.UtcNow - Jan1st1970 ).TotalHours;

            default:
            return ( long )( DateTime.UtcNow - Jan1st1970 ).TotalMilliseconds;
        }
    }

    /// <summary>
    /// 获取某个时间的年月日时间
    /// </summary>
    public static DateTime GetDateTime( long second, DateDefine date = DateDefine.Second )
    {
        // The count is read in the given unit despite the parameter name, turned into ticks and
        // added to Jan1st1970, giving a UTC DateTime; for example 90 in Minute gives 90 minutes
        // after Jan1st1970.
        switch( date )
        {
            case DateDefine.MilliSecond:
            return Jan1st1970 + new TimeSpan( second * TimeSpan.TicksPerMillisecond );

            case DateDefine.Second:
            return Jan1st1970 + new TimeSpan( second * TimeSpan.TicksPerSecond );

            case DateDefine.Minute:
            return Jan1st1970 + new TimeSpan( second * TimeSpan.TicksPerMinute );

            case DateDefine.Hour:
            return Jan1st1970 + new TimeSpan( second * TimeSpan.TicksPerHour );

            default:
            return Jan1st1970 + new TimeSpan( second * TimeSpan.TicksPerMillisecond );
        }
    }

    /// <summary>
    /// 获取所经过的时间
    /// 返回负数 代表还没经过  正为已经过去了
    /// </summary>
    public static long GetCurrentTimeTick( long second, DateDefine date = DateDefine.Second )
    {
        // Both values must use the same unit; in seconds, a moment 30 seconds ago gives 30.
        return CurrentTime( date ) - second;
    }

    /// <summary>
    /// 现在时间是否已经过去
    /// </summary>
    public static bool IsPastTime( long pastTick, DateDefine date = DateDefine.Second )
    {
        // The test is strictly greater, so a moment equal to the current whole unit still counts
        // as not past.
        return ( CurrentTime( date ) - pastTick ) > 0;
    }

    public static DateTime Jan1st1970 = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );

    /// <summary>
    /// Encodes text with EncodingExtension.GB2312, converts those bytes to EncodingExtension.UTF8,
    /// and decodes them with that same encoding. The result keeps only what survives the GB2312
    /// encoding step.
    /// </summary>
    public static string gb2312_utf8(string text)
    {
        Encoding toGb2312 = EncodingExtension.GB2312;
        Encoding fromUtf8 = EncodingExtension.UTF8;

        byte[] bytes = toGb2312.GetBytes(text);

        bytes = Encoding.Convert(toGb2312, fromUtf8, bytes);

        return fromUtf8.GetString(bytes);
    }
    
}
