namespace Assets.Scripts.Network.Offline
{
    // Offline game support lives here; the namespace is imported by the mahjong renderer.
}
