// Stand-in for XNA Framework 3.1 (3D File Explorer): textures, sprite fonts and the sprite batch, painted as plain shapes and text.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteEffects { None }

    public class Texture2D
    {
        public int Width { get; private set; }
        public int Height { get; private set; }

        internal Texture2D(string fileName)
        {
            using (Image image = Image.FromFile(fileName))
            {
                Width = image.Width;
                Height = image.Height;
            }
        }
    }

    public class SpriteFont
    {
        internal readonly string fontName;
        internal readonly float size;

        internal SpriteFont(string fontName, float size)
        {
            this.fontName = fontName;
            this.size = size;
        }
    }

    // Sprites are rectangles in their tint colour; strings are text in the font at its scale, both in call order.
    public class SpriteBatch
    {
        readonly GraphicsDevice device;
        readonly List<Action<System.Drawing.Graphics>> batch = new List<Action<System.Drawing.Graphics>>();

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
        }

        public void Begin()
        {
            batch.Clear();
        }

        public void End()
        {
            foreach (Action<System.Drawing.Graphics> item in batch)
                item(device.canvas);
            batch.Clear();
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation,
            Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            // Rotation, effects and layer depth are ignored here, so the sprite is drawn as an
            // unrotated rectangle; XNA turns it about its origin.
            float width = (sourceRectangle.HasValue ? sourceRectangle.Value.Width : texture.Width) * scale.X;
            float height = (sourceRectangle.HasValue ? sourceRectangle.Value.Height : texture.Height) * scale.Y;
            Fill(color, new RectangleF(position.X - origin.X * scale.X, position.Y - origin.Y * scale.Y, width, height));
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color,
            float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            // This overload also ignores origin, where XNA shifts the rectangle by it.
            Fill(color, new RectangleF(destinationRectangle.X, destinationRectangle.Y,
                destinationRectangle.Width, destinationRectangle.Height));
        }

        void Fill(Color color, RectangleF rectangle)
        {
            batch.Add(graphics =>
            {
                using (SolidBrush brush = new SolidBrush(color.ToDrawing()))
                    graphics.FillRectangle(brush, rectangle);
            });
        }

        // The font's size is in points, drawn at 96 dots an inch.
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation,
            Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            float pixels = spriteFont.size * 96f / 72f * scale;
            // A null text is skipped here, whereas XNA's DrawString throws on it.
            if (pixels <= 0f || string.IsNullOrEmpty(text))
                return;
            batch.Add(graphics =>
            {
                using (Font font = new Font(spriteFont.fontName, pixels, GraphicsUnit.Pixel))
                using (SolidBrush brush = new SolidBrush(color.ToDrawing()))
                    graphics.DrawString(text, font, brush, position.X - origin.X * scale, position.Y - origin.Y * scale);
            });
        }
    }
}
