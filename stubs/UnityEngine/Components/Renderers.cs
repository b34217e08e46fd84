// Stand-in for Unity's Renderer, SpriteRenderer and MeshRenderer: they hold sprite, colour and sorting; nothing is drawn.
namespace UnityEngine
{
    public enum SpriteDrawMode { Simple, Sliced, Tiled }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class SpriteRenderer : Renderer
    {
        Vector2? _size;
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }

        public Vector2 size
        {
            get
            {
                if (_size.HasValue) return _size.Value;
                if (sprite == null || sprite.pixelsPerUnit <= 0f) return Vector2.zero;
                return new Vector2(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit);
            }
            set { _size = value; }
        }
    }

    public class MeshRenderer : Renderer { }
}
