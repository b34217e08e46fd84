// Stand-in for the TextMesh Pro text components: nothing is drawn, the text is kept.
namespace TMPro
{
    public class TextMeshPro : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}
