using Tayx.Graphy.UI;

namespace Tayx.Graphy.UI
{
    public interface IModifiableState
    {
        /// <summary> Method to implement state modification behaviour</summary>
        /// <param name="silentUpdate"> Set to true if the modification shall be non manual, and therefore should not update positions in
        /// other modules </param>
        public void SetState( GraphyManager.ModuleState newState, bool silentUpdate);
    }
}
