/*
 * A localize target whose DoLocalize does nothing. When it is destroyed, it also destroys the
 * LuaInjection component it references, if there is one.
 */
using Blaze.I18N;
using XLua;

namespace Blaze.LuaExtensions
{
    public class LuaLocalizeTarget : LocalizeTarget<UnityEngine.Object>
    {
        public LuaInjection Injection;

        public override void DoLocalize(Localize localize)
        {
        }

        private void OnDestroy()
        {
            if (Injection == null) return;
            UnityEngine.Object.Destroy(Injection);
            Injection = null;
        }
    }
}
