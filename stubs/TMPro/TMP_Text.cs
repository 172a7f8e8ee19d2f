// Stand-in for TextMesh Pro's TMP_Text and TextMeshProUGUI (TMPro, a Unity package not served by a registry): the text value of a UI text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract partial class TMP_Text : MaskableGraphic
    {
        private string m_text = "";

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }
    }

    public partial class TextMeshProUGUI : TMP_Text
    {
    }
}
