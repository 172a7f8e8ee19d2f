/*
 * Extends the base app utility with a WeChat-installed check, old and current machine codes, and
 * four native requests that take JSON strings.
 */
using UnityEngine;

namespace Fenralia.Hall.Utilities
{
    public interface IAppUtility : Blaze.Utilities.IAppUtility
    {
        bool IsWeChatInstalled { get; }

        string GetOldMachineCode();

        string GetMachineCode();

        void PickImage( string json );
        void StartRecordScreen( string json );
        void StopRecordScreen( string json );
        void RequestPermissions( string json );
    }
}
