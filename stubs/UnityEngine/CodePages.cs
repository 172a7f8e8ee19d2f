// Stand-in for Unity's Mono runtime, which has the code pages (GB2312 = 936, "gbk") built in: registers them once.
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    internal static class CodePages
    {
        [ModuleInitializer]
        internal static void Register()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }
    }
}
