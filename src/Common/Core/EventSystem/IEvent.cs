namespace GalriTec.Common.Core.EventSystem
{
    /// <summary>
    /// Marks a type as an event that an EventDispatcher can post and listen to.
    /// </summary>
    public interface IEvent
    {
    }
}
