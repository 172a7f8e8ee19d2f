using UnityEngine;

namespace Blaze.I18N
{
    /// <summary>
    /// Localizes its object: each <see cref="LocalizeTarget"/> on the same object gets DoLocalize
    /// whenever this component is enabled.
    /// </summary>
    public class Localize : MonoBehaviour
    {
        public void OnLocalize()
        {
            foreach (var target in GetComponents<LocalizeTarget>())
            {
                target.DoLocalize(this);
            }
        }

        private void OnEnable()
        {
            OnLocalize();
        }
    }
}
