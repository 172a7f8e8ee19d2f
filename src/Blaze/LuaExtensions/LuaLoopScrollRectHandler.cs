/*
 * Adapts a loop scroll rect's cell callbacks to three functions on a Lua table. The functions are
 * looked up by name once, in the constructor, and called with the table as the first argument.
 * Indexes are shifted by one for Lua's 1-based counting, so cell 0 reaches Lua as 1.
 */
using System;
using Blaze.UI;
using UnityEngine;
using XLua;

namespace Blaze.LuaExtensions
{
    public class LuaLoopScrollRectHandler : ILoopScrollRectHandler, IDisposable
    {
        public UnityEngine.Object prefab;
        private LuaFunction mOnScrollCellGet;
        private LuaFunction mOnScrollCellPut;
        private LuaFunction mOnScrollCellUpdate;
        private LuaTable mSelf;

        public LuaLoopScrollRectHandler(LuaTable self)
        {
            mSelf = self;
            mOnScrollCellGet = mSelf.Get<LuaFunction>("on_scroll_cell_get");
            mOnScrollCellPut = mSelf.Get<LuaFunction>("on_scroll_cell_put");
            mOnScrollCellUpdate = mSelf.Get<LuaFunction>("on_scroll_cell_update");
        }

        public void Dispose()
        {
            // After Dispose every callback does nothing, and OnScrollCellGet returns null, the
            // same as when a function was missing.
            mSelf = null;
            mOnScrollCellGet = null;
            mOnScrollCellPut = null;
            mOnScrollCellUpdate = null;
        }

        public RectTransform OnScrollCellGet(int index)
        {
            var result = mOnScrollCellGet?.Func<LuaTable, int, RectTransform>(mSelf, index + 1);
            return result;
        }

        public void OnScrollCellPut(RectTransform transform)
        {
            mOnScrollCellPut?.Action(mSelf, transform);
        }

        public void OnScrollCellUpdate(RectTransform transform, int index)
        {
            mOnScrollCellUpdate?.Action(mSelf, transform, index + 1);
        }
    }
}
