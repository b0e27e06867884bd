// Stand-in of the CocosSharp engine: sprites, frames, textures, labels and the draw and grid nodes. No art is
// loaded: every frame and texture a name asks for is a blank placeholder with a size, and nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CocosSharp
{
    public class CCTexture2D
    {
        internal CCTexture2D(string name, CCSize size)
        {
            Name = name;
            ContentSizeInPixels = size;
        }

        public string Name { get; }
        public CCSize ContentSizeInPixels { get; }
        /// <summary>
        /// Fixed at true in this stub; in CocosSharp it reports whether the texture's underlying
        /// graphics texture is present.
        /// </summary>
        public bool IsTextureDefined => true;
    }

    public class CCTextureCache
    {
        public static CCTextureCache SharedTextureCache { get; } = new CCTextureCache();

        readonly Dictionary<string, CCTexture2D> textures = new Dictionary<string, CCTexture2D>();

        public CCTexture2D AddImage(string fileImage)
        {
            string key = fileImage ?? "";
            if (!textures.TryGetValue(key, out CCTexture2D texture))
                textures[key] = texture = new CCTexture2D(key, CCSpriteFrameCache.PlaceholderSize);
            return texture;
        }
    }

    public class CCSpriteFrame
    {
        public CCSpriteFrame()
        {
        }

        internal CCSpriteFrame(string name, CCSize size)
        {
            Name = name;
            ContentSize = size;
            TextureRectInPixels = new CCRect(0, 0, size.Width, size.Height);
        }

        public string Name { get; }
        public CCSize ContentSize { get; }
        public CCRect TextureRectInPixels { get; }
    }

    public class CCSpriteFrameCache
    {
        // The size of every placeholder frame and texture.
        internal static readonly CCSize PlaceholderSize = new CCSize(64, 64);

        public static CCSpriteFrameCache SharedSpriteFrameCache { get; } = new CCSpriteFrameCache();

        readonly Dictionary<string, CCSpriteFrame> frames = new Dictionary<string, CCSpriteFrame>();

        // The sheets are not read; any frame name gives a placeholder.
        public void AddSpriteFrames(string plistFileName, string textureFileName)
        {
        }

        /// <summary>
        /// An unknown name gives a new placeholder frame here, kept in the cache under that name so
        /// later lookups return the same object, whereas CocosSharp gives null for a frame it has
        /// not loaded.
        /// </summary>
        public CCSpriteFrame this[string name]
        {
            get
            {
                string key = name ?? "";
                if (!frames.TryGetValue(key, out CCSpriteFrame frame))
                    frames[key] = frame = new CCSpriteFrame(key, PlaceholderSize);
                return frame;
            }
        }
    }

    public class CCSprite : CCNode
    {
        CCSpriteFrame spriteFrame;
        CCTexture2D texture;
        CCRect textureRect;

        public CCSprite()
        {
            AnchorPoint = CCPoint.AnchorMiddle;
        }

        public CCSprite(CCSpriteFrame spriteFrame) : this()
        {
            SpriteFrame = spriteFrame;
        }

        public CCSpriteFrame SpriteFrame
        {
            get => spriteFrame;
            set
            {
                spriteFrame = value;
                if (value != null)
                    TextureRectInPixels = value.TextureRectInPixels;
            }
        }

        public CCTexture2D Texture
        {
            get => texture;
            set
            {
                texture = value;
                if (value != null)
                    TextureRectInPixels = new CCRect(0, 0, value.ContentSizeInPixels.Width, value.ContentSizeInPixels.Height);
            }
        }

        // Setting the rect also sizes the sprite to it.
        public CCRect TextureRectInPixels
        {
            get => textureRect;
            set
            {
                textureRect = value;
                ContentSize = value.Size;
            }
        }

        public CCBlendFunc BlendFunc { get; set; }
    }

    public enum CCLabelFormatFlags
    {
        SystemFont,
        BitmapFont
    }

    public class CCLabelFormat
    {
        public static CCLabelFormat SystemFont => new CCLabelFormat { FormatFlags = CCLabelFormatFlags.SystemFont };
        public static CCLabelFormat BitMapFont => new CCLabelFormat { FormatFlags = CCLabelFormatFlags.BitmapFont };

        public CCLabelFormatFlags FormatFlags { get; set; }

        public override string ToString() => FormatFlags.ToString();
    }

    // Keeps its text, font, size and format; its content size is a rough measure of the text.
    public class CCLabel : CCNode
    {
        public CCLabel(string str, string fontName, float fontSize, CCLabelFormat labelFormat)
        {
            Text = str;
            FontName = fontName;
            FontSize = fontSize;
            LabelFormat = labelFormat;
            AnchorPoint = CCPoint.AnchorMiddle;
        }

        public string Text { get; set; }
        public string FontName { get; }
        public float FontSize { get; }
        public CCLabelFormat LabelFormat { get; }
        public CCSize Dimensions { get; set; }
        public CCTextAlignment HorizontalAlignment { get; set; }

        public override CCSize ContentSize
        {
            get
            {
                string[] lines = (Text ?? "").Split('\n');
                float charWidth = FontSize * 0.6f, lineHeight = FontSize * 1.2f;
                float width = Dimensions.Width > 0 ? Dimensions.Width : lines.Max(l => l.Length) * charWidth;
                int rows = Dimensions.Width > 0 ? lines.Sum(l => Math.Max(1, (int)Math.Ceiling(l.Length * charWidth / width))) : lines.Length;
                return new CCSize(width, Dimensions.Height > 0 ? Dimensions.Height : rows * lineHeight);
            }
            set { }
        }
    }

    // Draws nothing.
    public class CCDrawNode : CCNode
    {
        public void DrawRect(CCRect rect, CCColor4B fillColor, float borderWidth, CCColor4B borderColor)
        {
        }

        public void DrawSolidCircle(CCPoint pos, float radius, CCColor4B color)
        {
        }
    }

    // A node whose children a grid action (CCWaves) would distort; here it is a plain node.
    public class CCNodeGrid : CCNode
    {
    }
}
