/*
 * Declares handler delegates that all take the source GameObject first, followed by a flag,
 * collision or collider argument depending on the event.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Blaze.MonoEventListeners
{
    #region Delegates

    /// <summary>
    /// Inside this namespace it takes precedence over System.EventHandler, even though the file has
    /// a using System directive.
    /// </summary>
    public delegate void EventHandler(GameObject go);

    public delegate void BooleanEventHandler(GameObject go, Boolean flag);

    public delegate void CollisionEventHandler(GameObject go, UnityEngine.Collision collision);
    
    public delegate void Collision2DEventHandler(GameObject go, UnityEngine.Collision2D collision);
    
    public delegate void ColliderEventHandler(GameObject go, Collider collider);

    public delegate void Collider2DEventHandler(GameObject go, Collider2D collider);

    #endregion
    
}
