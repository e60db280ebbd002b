/*
 * Base for world modules: InitAsync stores the owning world before calling the OnInitAsync hook,
 * so overrides can already use World; RunModule and UnInit do nothing unless overridden.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace GalriTec.GameWorld
{
    public abstract class WorldModule : MonoBehaviour
    {
        /// <summary>
        ///     当前世界
        /// </summary>
        public World World { get; private set; }

        public async Task InitAsync(World world)
        {
            World = world;

            await OnInitAsync();
        }

        protected virtual Task OnInitAsync()
        {
            return Task.CompletedTask;
        }

        public virtual void RunModule()
        {
        }

        public virtual void UnInit()
        {
        }
    }
}
