/*
 * Cell callbacks by index: supply a RectTransform, take one back, and refresh one for an index.
 */
using UnityEngine;

namespace Blaze.UI
{
    public interface ILoopScrollRectHandler
    {
        RectTransform OnScrollCellGet(int index);
        void OnScrollCellPut(RectTransform transform);
        void OnScrollCellUpdate(RectTransform transform, int index);
    }
}
