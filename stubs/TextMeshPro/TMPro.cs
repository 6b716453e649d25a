// Stand-in for TextMesh Pro (TMPro): text elements that keep their text, size and colour.
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : Graphic
	{
		[UnityEngine.SerializeField]
		private string m_text = "";

		[UnityEngine.SerializeField]
		private float m_fontSize = 36f;

		public virtual string text
		{
			get { return m_text; }
			set { m_text = value ?? ""; }
		}

		public float fontSize
		{
			get { return m_fontSize; }
			set { m_fontSize = value; }
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}
}
