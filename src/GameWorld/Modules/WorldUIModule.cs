/*
 * Holds one public Linker reference and adds no behaviour of its own.
 */
using GalriTec.Common.Linker;

namespace GalriTec.GameWorld.Modules
{
    public class WorldUIModule : WorldModule
    {
        public Linker linker;
    }
}
