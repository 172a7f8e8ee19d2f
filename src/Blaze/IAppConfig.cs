/*
 * Configuration contract whose only member is a parameterless Save call.
 */
using UnityEngine;

namespace Blaze
{
    public interface IAppConfig
    {
        void Save();
    }
}
