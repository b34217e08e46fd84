// Stand-in for Unity's UI ScrollRect: holds content and velocity; each LateUpdate it coasts the content by its velocity and raises onValueChanged when the content has moved.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        Vector2 _last;
        bool _seen;

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        RectTransform View { get { return viewport != null ? viewport : transform as RectTransform; } }
        float RangeX { get { return content == null || View == null ? 0f : content.rect.width - View.rect.width; } }
        float RangeY { get { return content == null || View == null ? 0f : content.rect.height - View.rect.height; } }

        public float horizontalNormalizedPosition
        {
            get { return RangeX > 0f ? -content.anchoredPosition.x / RangeX : 0f; }
            set { if (RangeX > 0f) content.anchoredPosition = new Vector2(-value * RangeX, content.anchoredPosition.y); }
        }

        public float verticalNormalizedPosition
        {
            get { return RangeY > 0f ? 1f - content.anchoredPosition.y / RangeY : 0f; }
            set { if (RangeY > 0f) content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1f - value) * RangeY); }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
        }

        void LateUpdate()
        {
            if (content == null) return;
            Vector2 v = velocity;
            if (!inertia) v = Vector2.zero;
            if (v.x != 0f || v.y != 0f)
            {
                if (!horizontal) v.x = 0f;
                if (!vertical) v.y = 0f;
                // Unity's ScrollRect coasts on unscaled delta time, but this stub uses
                // Time.deltaTime.
                float dt = Time.deltaTime;
                // Content moves without clamping or the elastic pull back that Unity applies at
                // the viewport edges.
                content.anchoredPosition = content.anchoredPosition + v * dt;
                v = v * Mathf.Pow(decelerationRate, dt);
                // Here the combined speed is checked, while Unity zeroes each axis once its own
                // speed drops below 1.
                if (v.magnitude < 1f) v = Vector2.zero;
            }
            velocity = v;
            Vector2 p = content.anchoredPosition;
            if (_seen && (p.x != _last.x || p.y != _last.y)) onValueChanged.Invoke(normalizedPosition);
            _last = p;
            _seen = true;
        }
    }
}
