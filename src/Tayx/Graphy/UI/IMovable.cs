using Tayx.Graphy.UI;

namespace Tayx.Graphy.UI
{
    /// <summary> Allow to move a module around the screen </summary>
    public interface IMovable
    {
        /// <summary> Method to implement position modification behaviour</summary>
        public void SetPosition( GraphyManager.ModulePosition newModulePosition );
    }
}
