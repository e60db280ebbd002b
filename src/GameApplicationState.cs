/*
 * Abstract base for application states, each entered asynchronously with a parameter object and
 * exited asynchronously.
 */
using System.Threading.Tasks;

namespace GalriTec
{
    public abstract class GameApplicationState
    {
        public abstract Task OnEnterAsync(GameApplicationStateParam param);

        public abstract Task OnExitAsync();
    }

    public abstract class GameApplicationStateParam
    {
    }
}
