// Stand-in for XNA Framework 3.1 (3D File Explorer): placeholder types for namespaces the program only names in usings.
namespace Microsoft.Xna.Framework.Audio
{
    // Only makes the namespace Microsoft.Xna.Framework.Audio exist.
    public static class AudioEngineStandIn { }
}

namespace Microsoft.Xna.Framework.GamerServices
{
    // Only makes the namespace Microsoft.Xna.Framework.GamerServices exist.
    public static class GamerServicesStandIn { }
}

namespace Microsoft.Xna.Framework.Media
{
    // Only makes the namespace Microsoft.Xna.Framework.Media exist.
    public static class MediaPlayerStandIn { }
}

namespace Microsoft.Xna.Framework.Storage
{
    // Only makes the namespace Microsoft.Xna.Framework.Storage exist.
    public static class StorageDeviceStandIn { }
}
