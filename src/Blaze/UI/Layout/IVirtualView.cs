/*
 * Contract for views that accept any object as their data context.
 */
using UnityEngine;

namespace Blaze.UI.Layout
{
    public interface IVirtualView
    {
        void SetDataContext(object data);
    }
}
