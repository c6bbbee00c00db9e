// Stand-in for TextMeshPro (namespace TMPro): text components that only hold their text, font size and colour
// (alpha is the colour's alpha); nothing is laid out or drawn. TMP_InputField holds its text and content type.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public partial class TMP_Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
		public float fontSize { get; set; } = 36f;

		public float alpha
		{
			get { return color.a; }
			set { Color c = color; c.a = value; color = c; }
		}
	}

	public partial class TextMeshProUGUI : TMP_Text { }

	public partial class TextMeshPro : TMP_Text { }

	public partial class TMP_InputField : Selectable
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

		public string text { get; set; } = "";
		public ContentType contentType { get; set; }
	}
}
