// Stand-in for UnityEngine.UI.Image, RawImage and Text (Unity UI, not available here): sprite, texture and text values.
using UnityEngine.Sprites;

namespace UnityEngine.UI
{
    public partial class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        private Sprite m_Sprite;
        private Sprite m_OverrideSprite;
        private Type m_Type = Type.Simple;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value)
                {
                    return;
                }
                m_Sprite = value;
                SetAllDirty();
            }
        }

        public Sprite overrideSprite
        {
            get { return m_OverrideSprite; }
            set
            {
                if (m_OverrideSprite == value)
                {
                    return;
                }
                m_OverrideSprite = value;
                SetAllDirty();
            }
        }

        public Type type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                SetVerticesDirty();
            }
        }

        public bool preserveAspect { get; set; }

        private Sprite activeSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
        }

        public override Texture mainTexture
        {
            get { return activeSprite != null ? activeSprite.texture : null; }
        }

        /// <summary>One quad over the rect with the sprite's outer UVs.</summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect();
            var uv = activeSprite != null ? DataUtility.GetOuterUV(activeSprite) : new Vector4(0, 0, 1, 1);
            var color32 = (Color32)color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color32, new Vector4(uv.x, uv.y));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color32, new Vector4(uv.x, uv.w));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color32, new Vector4(uv.z, uv.w));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color32, new Vector4(uv.z, uv.y));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    public partial class RawImage : MaskableGraphic
    {
        private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value)
                {
                    return;
                }
                m_Texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);

        public override Texture mainTexture
        {
            get { return m_Texture; }
        }
    }

    public partial class Text : MaskableGraphic
    {
        private string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value ?? "";
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public int fontSize { get; set; } = 14;
    }
}
