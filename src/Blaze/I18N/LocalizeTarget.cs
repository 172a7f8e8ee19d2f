using UnityEngine;

namespace Blaze.I18N
{
    /// <summary>
    /// A component that applies the current language to its own object when a <see cref="Localize"/>
    /// on the same object asks it to.
    /// </summary>
    public abstract class LocalizeTarget : MonoBehaviour
    {
        public abstract void DoLocalize(Localize localize);
    }

    /// <summary>
    /// A localize target whose subject is of type T.
    /// </summary>
    public abstract class LocalizeTarget<T> : LocalizeTarget where T : Object
    {
    }
}
