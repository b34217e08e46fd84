// Stand-in for Unity's Renderer, SpriteRenderer and MeshRenderer: they hold sprite, colour and sorting; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        Vector2? _size;
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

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
