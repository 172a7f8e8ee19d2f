// Stand-in for UnityEngine.UI.Image, RawImage and Text (Unity UI, not available here): sprite, texture and text values.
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

        /// <summary>
        /// Setting sprite, overrideSprite or type marks nothing dirty here, while Unity's setters
        /// mark the graphic for rebuild.
        /// </summary>
        public Sprite sprite { get; set; }

        public Sprite overrideSprite { get; set; }

        public Type type { get; set; } = Type.Simple;
    }

    public partial class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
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
    }
}
