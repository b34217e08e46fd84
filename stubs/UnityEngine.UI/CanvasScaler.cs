// Stand-in for Unity's UI CanvasScaler: holds its settings; the host's screen is not scaled by it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight { get; set; }
    }
}
