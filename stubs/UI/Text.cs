// Stand-in for UnityEngine.UI.Text: the string shown, its size, and a line-count based preferredHeight (there are no font metrics).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string m_Text = "";

        public int fontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public virtual float preferredHeight
        {
            get { return m_Text.Split('\n').Length * fontSize; }
        }
    }
}
