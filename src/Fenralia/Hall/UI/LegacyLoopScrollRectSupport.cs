/*
 * Drives a LoopScrollRect from a Lua table of items and a GameObject pool. Initialize attaches one
 * Handler to the scroll rect and reuses it on later calls; it updates the handler's pool id and
 * items, sets the cell count to the table length and refills from startIdx. The scroll rect then
 * asks the handler for cells, which are taken from the pool and returned to it. The handler tells
 * each cell its index and data through SendMessage, so cell scripts take part by defining
 * OnScrollCellIndex, OnScrollCellContent or OnScrollCellReturn.
 */
using Blaze.Pooling;
using Blaze.UI;
using UnityEngine;
using XLua;

namespace Fenralia.Hall.UI
{
    public static class LegacyLoopScrollRectSupport
    {
        public static void Initialize(this LoopScrollRect scrollRect, int poolId, LuaTable items, int startIdx = 0)
        {
            Handler handler;
            if (scrollRect.handler == null)
            {
                handler = new Handler(scrollRect);
                scrollRect.handler = handler;
            }
            else
            {
                // Any existing handler is taken to be a Handler; an ILoopScrollRectHandler of
                // another type would make this cast throw.
                handler = (Handler)scrollRect.handler;
            }
            handler.Update(poolId, items);
            scrollRect.totalCount = items.Length;
            scrollRect.RefillCells(startIdx);
        }

        public class Handler : ILoopScrollRectHandler
        {
            private LuaTable mItems;
            private int mPoolId;
            private readonly LoopScrollRect mScrollRect;

            public RectTransform OnScrollCellGet(int index)
            {
                var trans = GameObjectPoolManager.Instance.Get(mPoolId).GetComponent<RectTransform>();
                // Passing false keeps the cell's local position, rotation and scale when it is
                // reparented, instead of preserving its world placement.
                trans.transform.SetParent(mScrollRect.content, false);
                return trans;
            }

            public void OnScrollCellPut(RectTransform transform)
            {
                transform.SendMessage("OnScrollCellReturn", SendMessageOptions.DontRequireReceiver);
                GameObjectPoolManager.Instance.Put(transform.gameObject);
            }

            public void OnScrollCellUpdate(RectTransform transform, int index)
            {
                transform.SendMessage("OnScrollCellIndex", index, SendMessageOptions.DontRequireReceiver);
                // Lua tables are 1-based, so cell index 0 shows items[1]. When mItems is null or
                // the entry is absent, only the index message is sent.
                var item = mItems?.Get<int, LuaTable>(index + 1);
                if (item == null)
                    return;
                transform.SendMessage("OnScrollCellContent", item, SendMessageOptions.DontRequireReceiver);
            }

            public Handler(LoopScrollRect scrollRect)
            {
                mScrollRect = scrollRect;
            }

            public void Update(int poolId, LuaTable items)
            {
                mPoolId = poolId;
                mItems = items;
            }
        }
    }
}
