// Stands in for the Sytetia.SHEngineUnity library: MainPlayerFSM imports the namespace but uses none of
// its types, so the namespace only has to exist.
namespace Sytetia.SHEngineUnity
{
    public static class SHEngineUnityLibrary
    {
    }
}
