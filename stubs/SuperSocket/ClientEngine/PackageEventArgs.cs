// Stand-in for SuperSocket.ClientEngine's PackageEventArgs<T>: carries a received package.
using System;

namespace SuperSocket.ClientEngine
{
    public partial class PackageEventArgs<TPackageInfo> : EventArgs
    {
        public PackageEventArgs(TPackageInfo package)
        {
            Package = package;
        }

        public TPackageInfo Package { get; private set; }
    }
}
