/*
 * Defers fetching a named function from a Lua table until Value is first read. Setup stores the
 * table and the name. The first read of Value does the lookup once, and later reads return the
 * stored result, null included. OnPut resets all state, so a pool can reuse the instance with
 * another table.
 */
using Blaze.Pooling;
using XLua;

namespace Blaze.LuaExtensions
{
    public class LazyLuaFunction : IPoolable
    {
        private LuaTable mTable;
        private LuaFunction mFunction;
        private string mFunctionName;
        private bool mIsInitialized;

        public LuaFunction Value
        {
            get
            {
                if (!mIsInitialized)
                {
                    initialize();
                }

                return mFunction;
            }
        }

        public void OnGet()
        {
        }

        public void OnPut()
        {
            mTable = null;
            mFunctionName = null;
            mFunction = null;
            mIsInitialized = false;
        }

        public LazyLuaFunction Setup(LuaTable table, string functionName)
        {
            mTable = table;
            mFunctionName = functionName;
            return this;
        }

        private void initialize()
        {
            mIsInitialized = true;
            mFunction = mTable.Get<LuaFunction>(mFunctionName);
        }
    }
}
