// Stand-in for XNA Framework 3.1 (3D File Explorer): content loading, from PNG files and XNA's sprite-font XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    // Loads RootDirectory/<name>.png as a Texture2D and RootDirectory/<name>.spritefont as a SpriteFont, each once;
    // a missing asset throws.
    public class ContentManager
    {
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        public string RootDirectory { get; set; }

        public ContentManager(IServiceProvider serviceProvider)
        {
            RootDirectory = "";
        }

        public T Load<T>(string assetName)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RootDirectory, assetName).Replace('\\', '/');
            object asset;
            lock (loaded)
            {
                if (!loaded.TryGetValue(path, out asset))
                {
                    // XNA reads a compiled .xnb file for any asset type; here, any T other than
                    // SpriteFont is taken as a PNG texture.
                    string file = path + (typeof(T) == typeof(SpriteFont) ? ".spritefont" : ".png");
                    if (typeof(T) == typeof(SpriteFont))
                    {
                        XmlDocument description = new XmlDocument();
                        description.Load(file);
                        asset = new SpriteFont(description.GetElementsByTagName("FontName")[0].InnerText,
                            float.Parse(description.GetElementsByTagName("Size")[0].InnerText,
                                System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                        asset = new Texture2D(file);
                    loaded[path] = asset;
                }
            }
            return (T)asset;
        }
    }
}
