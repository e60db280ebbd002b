using GalriTec.Common.Core.EventSystem;

namespace GalriTec.GameApplications
{
    /// <summary>
    /// An event posted to GameApplication's dispatcher; it drives the switches between game states.
    /// </summary>
    public interface IApplicationEvent : IEvent
    {
    }
}
