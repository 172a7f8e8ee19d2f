/*
 * Static helpers for Lua that convert vectors, check Unity object validity, set transforms and
 * rays, run raycasts and build a radial fill for a sprite. Two raw Lua C functions read their
 * arguments straight off the Lua stack: one adds two numbers, the other sets many transform
 * positions in one call from groups of four stack values. SetPercentSprite builds a clockwise
 * pie-shaped mesh in a -1..1 square and maps it into the sprite's pixel rectangle. It then
 * overrides the sprite's geometry, reusing static vertex and index arrays sized for each
 * quarter-turn case.
 */
using XLua;
using UnityEngine;
using System.Collections.Generic;
using XLua.LuaDLL;
using System;
using UnityEngine.UI;

[LuaCallCSharp(XLua.GenFlag.No)]
public static class LuaUtil
{
    /// <summary>
    /// Relies on Unity's implicit Vector2 to Vector3 conversion, so z is 0.
    /// </summary>
    public static Vector3 ToVector3(Vector2 v)
    {
        return v;
    }
    public static Vector3 ToVector3(Vector2 v, float z)
    {
        return new Vector3(v.x, v.y, z);
    }

    /// <summary>
    /// Unity's implicit conversion drops z.
    /// </summary>
    public static Vector2 ToVector2(Vector3 v)
    {
        return v;
    }

    /// <summary>
    /// Uses UnityEngine.Object's bool conversion, which is false both for null and for destroyed
    /// objects, not just a plain reference check.
    /// </summary>
    public static bool IsValid(UnityEngine.Object o)
    {
        return o ? true : false;
    }

    /// <summary>
    /// Same test as IsValid, but it throws, so Lua code stops on a null or destroyed object.
    /// </summary>
    public static void AssertValidObject(UnityEngine.Object o)
    {
        if (!o)
            throw new System.Exception("not a valid object in lua");
    }

    /// <summary>
    /// The ray starts at the camera's position and points at the given world point; Ray normalizes
    /// the direction, so the point's distance is not kept.
    /// </summary>
    public static Ray WorldPointToRay(Camera camera, float x, float y, float z)
    {
        Vector3 point = new Vector3(x, y, z);
        return new Ray(camera.transform.position, point - camera.transform.position);
    }

    public static void SetTransformPosition(Transform transform, float x, float y, float z)
    {
        transform.position = new Vector3(x, y, z);
    }
    /// <summary>
    /// Builds the rotation that turns world right onto the direction (x, y, 0); for example (0, 1)
    /// gives a 90 degree turn about z.
    /// </summary>
    public static void SetTransformRotation2D(Transform transform, float x, float y)
    {
        transform.rotation = Quaternion.FromToRotation(Vector3.right, new Vector3(x, y, 0));
    }

    /// <summary>
    /// Raw Lua C function that requires exactly two numeric arguments and raises a Lua error
    /// otherwise. It pushes their sum as its single result, which the return value of 1 reports.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
    public static int TestFunc(System.IntPtr L)
    {
        int count = LuaDLL.Lua.lua_gettop(L);
        if (count != 2)
        {
            return LuaDLL.Lua.luaL_error(L, "parameter count error");
        }
        if (!LuaDLL.Lua.lua_isnumber(L, 1) || !LuaDLL.Lua.lua_isnumber(L, 2))
        {
            return LuaDLL.Lua.luaL_error(L, "parameter error,not a number");
        }
        double d = LuaDLL.Lua.lua_tonumber(L, 1) + LuaDLL.Lua.lua_tonumber(L, 2);
        // Sets the stack top to its current height, leaving the arguments in place below the
        // pushed result.
        LuaDLL.Lua.lua_settop(L, count);
        LuaDLL.Lua.lua_pushnumber(L, d);
        return 1;
    }


    /// <summary>
    /// Reads the stack as repeated groups of transform, x, y, z and stops when fewer than four
    /// values remain; with nine arguments the groups start at 1 and 5 and the ninth is ignored.
    /// Null or destroyed transforms are skipped. Any C# exception becomes a Lua error instead of
    /// escaping into native code. Returns no values.
    /// </summary>
    [XLua.MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
    private static int _BatchSetPosition(System.IntPtr L)
    {
        try
        {
            ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
            int count = LuaDLL.Lua.lua_gettop(L);
            for (int i = 1; i + 3 <= count; i += 4)
            {
                Transform transform = (Transform)translator.GetObject(L, i, typeof(Transform));
                if (transform)
                {
                    Vector3 pos = Vector3.zero;
                    pos.x = (float)LuaDLL.Lua.lua_tonumber(L, i + 1);
                    pos.y = (float)LuaDLL.Lua.lua_tonumber(L, i + 2);
                    pos.z = (float)LuaDLL.Lua.lua_tonumber(L, i + 3);
                    transform.position = pos;
                }
            }
        }
        catch (System.Exception e)
        {
            return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
        }
        return 0;
    }

    /// <summary>
    /// Wraps the private function in a lua_CSFunction delegate that can be handed to Lua.
    /// </summary>
    public static LuaDLL.lua_CSFunction BatchSetPosition = new LuaDLL.lua_CSFunction(_BatchSetPosition);

    static List<string> s_Samplers = new List<string>();

    public static int CreateSampler(string name)
    {
        return -1;
    }

    [XLua.MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
    public static int BeginSampler(System.IntPtr L)
    {
        return 0;
    }

    [XLua.MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
    public static int EndSampler(int i)
    {
        return 0;
    }

    /// <summary>
    /// Scratch buffers for SetPercentSprite, one vertex array and one index array per fill case,
    /// from 3 vertices for one triangle up to 6 vertices for four triangles. Every call shares them
    /// and overwrites them.
    /// </summary>
    static Vector2[] s_Vector2_3 = new Vector2[3];
    static Vector2[] s_Vector2_4 = new Vector2[4];
    static Vector2[] s_Vector2_5 = new Vector2[5];
    static Vector2[] s_Vector2_6 = new Vector2[6];

    static UInt16[] s_ushort_3 = new UInt16[3];
    static UInt16[] s_ushort_6 = new UInt16[6];
    static UInt16[] s_ushort_9 = new UInt16[9];
    static UInt16[] s_ushort_12 = new UInt16[12];

    /// <summary>
    /// Fills the sprite clockwise from its top-left corner around its center, sweeping percent of a
    /// full turn. The swept edge point moves along the top, right, bottom and left edges in turn.
    /// Each quarter adds a corner and a triangle to the fan around the center vertex, which is
    /// always last. Works on the passed sprite itself and returns it.
    /// </summary>
    public static Sprite SetPercentSprite(Sprite spr, float percent)
    {
        Rect r = spr.textureRect;
        float pixels = spr.pixelsPerUnit;
        Vector2 spriteSize = new Vector2();
        spriteSize.x = -r.width * 0.5f / pixels;
        spriteSize.y = -r.height * 0.5f / pixels;
        Vector2 spriteBR = new Vector2();
        spriteBR.x = r.width * 0.5f / pixels;
        spriteBR.y = r.height * 0.5f / pixels;

        Vector2[] verts = null;
        UInt16[] indices = null;

        // Out-of-range input is clamped, so 0 gives a zero-area triangle and anything above 1
        // gives a full fill.
        percent = Mathf.Clamp01(percent);

        float deg = 360f * percent;
        if (percent <= 0.25f)
        {
            verts = s_Vector2_3;
            verts[0] = new Vector2(-1f, 1f);
            // Edge point on the top edge: at 0.125, deg is 45 and 1/tan(90°) is 0, giving (0, 1);
            // at 0.25 it reaches (1, 1).
            verts[1].x = 1f / Mathf.Tan((135f - deg) * Mathf.Deg2Rad);
            verts[1].y = 1f;
            verts[2] = new Vector2(0f, 0f);
            indices = s_ushort_3;
            indices[0] = 0;
            indices[1] = 1;
            indices[2] = 2;
        }
        else if (percent <= 0.5f)
        {
            verts = s_Vector2_4;
            verts[0] = new Vector2(-1f, 1f);
            verts[1] = new Vector2(1f, 1f);
            verts[3] = new Vector2(0f, 0f);
            verts[2].x = 1f;
            // Edge point on the right edge: tan(45°) = 1 at deg 90 gives (1, 1), and tan(-45°) =
            // -1 at deg 180 gives (1, -1).
            verts[2].y = Mathf.Tan((135f - deg) * Mathf.Deg2Rad);
            indices = s_ushort_6;
            indices[0] = 0;
            indices[1] = 1;
            indices[2] = 3;
            indices[3] = 1;
            indices[4] = 2;
            indices[5] = 3;
        }
        else if (percent <= 0.75f)
        {
            verts = s_Vector2_5;
            verts[0] = new Vector2(-1f, 1f);
            verts[1] = new Vector2(1f, 1f);
            verts[2] = new Vector2(1f, -1f);
            verts[4] = new Vector2(0f, 0f);
            verts[3].y = -1;
            // Bottom edge, with x moving from 1 at deg 180 to -1 at deg 270.
            verts[3].x = Mathf.Tan((225f - deg) * Mathf.Deg2Rad);
            indices = s_ushort_9;
            indices[0] = 0;
            indices[1] = 1;
            indices[2] = 4;
            indices[3] = 1;
            indices[4] = 2;
            indices[5] = 4;
            indices[6] = 2;
            indices[7] = 3;
            indices[8] = 4;
        }
        else
        {
            verts = s_Vector2_6;
            verts[0] = new Vector2(-1f, 1f);
            verts[1] = new Vector2(1f, 1f);
            verts[2] = new Vector2(1f, -1f);
            verts[3] = new Vector2(-1f, -1f);
            verts[5] = new Vector2(0f, 0f);
            verts[4].x = -1f;
            // Left edge, with y moving from -1 at deg 270 back up to 1 at deg 360.
            verts[4].y = -Mathf.Tan((315f - deg) * Mathf.Deg2Rad);
            indices = s_ushort_12;
            indices[0] = 0;
            indices[1] = 1;
            indices[2] = 5;
            indices[3] = 1;
            indices[4] = 2;
            indices[5] = 5;
            indices[6] = 2;
            indices[7] = 3;
            indices[8] = 5;
            indices[9] = 3;
            indices[10] = 4;
            indices[11] = 5;
        }

        // Maps each vertex from the -1..1 square into the sprite rectangle's pixel space: with a
        // 100 by 50 rect, (0, 1) becomes (50, 50) and the center (0, 0) becomes (50, 25).
        Rect rect = spr.rect;
        for (int i = 0; i < verts.Length; ++i)
        {
            Vector2 v = verts[i];
            v.x = (v.x + 1f) * 0.5f * rect.width;
            v.y = (v.y + 1f) * 0.5f * rect.height;
            verts[i] = v;
            }
        // OverrideGeometry receives the shared static buffers filled above.
        spr.OverrideGeometry(verts, indices);

        return spr;
    }

    /// <summary>
    /// Tests only this collider and discards the hit details, returning whether the ray hits it
    /// within maxDistance.
    /// </summary>
    public static bool RaycastWithoutHitInfo(Collider cc, Ray ray, float maxDistance)
    {
        RaycastHit hit;
        return cc.Raycast(ray, out hit, maxDistance);
    }
}
