/*
 * Makes a LuaBehaviour use the current game module instead of the hall one.
 */
using Blaze.LuaExtensions;

namespace Fenralia.Hall
{
    public class GameLuaBehaviour : LuaBehaviour
    {
        protected override Blaze.ILuaModule LuaModule
        {
            get { return ((DynamicLuaModule)base.LuaModule).Game; }
        }
    }
}
