/*
 * Holds the text, font, size, format and colour for a label and builds the CCLabel from them. The
 * defaults are Arial, 25, system font and dark grey, and each longer constructor chains to the
 * shorter one and overrides one more value.
 */
using CocosSharp;

namespace DorreVel.Shared.Renderers.Sprites
{
	public class LabelConfig
	{
        
		private string _Font;
		private float _FontSize;
		private CCLabelFormat _LabelFormat;
		private string _Text;
		public CCColor3B Color;

		public LabelConfig(string text) {
			_Font = "Arial";
			_FontSize = 25;
			_LabelFormat = CCLabelFormat.SystemFont;
			_Text = text;
			Color = CCColor3B.DarkGray;
		}

		public LabelConfig(string text, string font) : this(text) {
			_Font = font;
		}

		public LabelConfig(string text, string font, float fontSize) : this(text, font) {
			_FontSize = fontSize;
		}

		public LabelConfig(string text, string font, float fontSize, CCLabelFormat labelFormat) : this(text, font, fontSize) {
			_LabelFormat = labelFormat;
		}

		public string Font {
			get { return _Font; }
		}

		public float FontSize {
			get { return _FontSize; }
		}

		public CCLabelFormat LabelFormat {
			get { return _LabelFormat; }
		}

		public string Text {
			get { return _Text; }
		}

		public CCLabel GenerateLabel()
        {
            CCLabel label = new CCLabel(Text, Font, FontSize, LabelFormat);
			// Bitmap-font labels are scaled against a 40-point base, so a FontSize of 25 gives a
			// scale of 0.625. System fonts render at FontSize directly.
			if (LabelFormat.FormatFlags == CCLabelFormat.BitMapFont.FormatFlags) {
				label.Scale = FontSize / 40;
			} 

			label.Dimensions = new CCSize(400, label.Dimensions.Height);
			label.Color = Color;
			label.HorizontalAlignment = CCTextAlignment.Center; 
			return label;
		}

        public override string ToString()
        {
            return string.Format("[LabelConfig: Font={0}, FontSize={1}, LabelFormat={2}, Text=\"{3}\"]", Font, FontSize, LabelFormat, Text);
        }
    }
}
