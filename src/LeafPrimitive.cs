/*
 * Makes one 2.4-unit square per file on the XZ plane, textured with its type's cell of an icon
 * atlas, and draws it with the shared BasicEffect under its own world matrix. SetTransform
 * rebuilds fulltransform from the rotation and translation it is given and from the cube's
 * translation. A picked leaf is tinted yellow and gets its short name on a board, drawn with
 * sprite resources that all leaves share.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace _3D_FileExplorer
{
    // One file of the picked cube, a quad with its type's icon standing on the ring of DrawLeafs.
    public class LeafPrimitive : Primitives
    {
        public string path;
        public bool opened = false;
        public Matrix branchTranslation;   // translation of the picked cube, the ring turns about it

        static SpriteBatch spriteBatch;
        static SpriteFont font;
        static Texture2D textBack;

        public LeafPrimitive(Vector3 center, string name, string shortName, string type, long id, float weight, Matrix translation)
            : base(translation, Matrix.Identity, Color.White, name, shortName, type, id, weight)
        {
            path = name;
            branchTranslation = translation;

            // The atlas cells are 0.5 by 0.25, giving two columns and four rows, and GetX and GetY
            // count from 1. For example, x 2 and y 3 map the square to u 0.5 to 1.0 and v 0.5 to
            // 0.75.
            float x = Fe.td.GetX(type), y = Fe.td.GetY(type);
            float right = 0.5f, top = 0.25f;
            AddVertex(new Vector3(-1.2f, 0, -1.2f), new Vector2(right * (x - 1), top * (y - 1)));
            AddVertex(new Vector3(1.2f, 0, -1.2f), new Vector2(right * x, top * (y - 1)));
            AddVertex(new Vector3(1.2f, 0, 1.2f), new Vector2(right * x, top * y));
            AddVertex(new Vector3(-1.2f, 0, 1.2f), new Vector2(right * (x - 1), top * y));
            indices.AddRange(new ushort[] { 0, 1, 2, 0, 2, 3 });

            LoadBuffer();
            CreateBoundingSphere();
            this.center = center;
        }

        void AddVertex(Vector3 position, Vector2 coord)
        {
            vertices.Add(new VertexPositionColorTexture(position, Color.White, coord));
            // pvertices keep the untransformed corners, which Picking moves by fulltransform to
            // test each triangle of indices.
            pvertices.Add(position);
        }

        public void SetTransform(Matrix rotation, Matrix translation)
        {
            this.rotation = rotation;
            this.translation = translation;
            // With XNA's row vectors, rotation acts first and turns the square about its own
            // centre. Translation then offsets it, and branchTranslation carries it to the cube.
            fulltransform = rotation * translation * branchTranslation;
        }

        public override void Draw(BasicEffect effect, Camera camera, GraphicsDevice Device)
        {
            // The effect is shared, so World and DiffuseColor are saved here and restored after
            // the passes. Otherwise whatever is drawn next would take this leaf's matrix and tint.
            Matrix world = effect.World;
            Vector3 diffuse = effect.DiffuseColor;
            effect.World = fulltransform;
            effect.DiffuseColor = (picked ? Color.Yellow : Color.White).ToVector3();
            effect.Begin();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Begin();
                base.Draw(effect, camera, Device);
                pass.End();
            }
            effect.End();
            effect.World = world;
            effect.DiffuseColor = diffuse;

            if (picked)
            {
                // These fields are static, so the batch, font and board texture are made on the
                // first picked draw with that draw's device, and every leaf reuses them
                // afterwards.
                if (spriteBatch == null)
                {
                    spriteBatch = new SpriteBatch(Device);
                    font = Fe.content.Load<SpriteFont>("Fonts/Arial");
                    textBack = Fe.content.Load<Texture2D>("Textures/textback");
                }
                // the short name on a board, as Interface shows the message board
                Vector3 screen = Device.Viewport.Project(Vector3.Transform(Vector3.Zero, fulltransform),
                    camera.projection, camera.view, Matrix.Identity);
                spriteBatch.Begin();
                // The board grows with the name. A 10-character name scales the texture to 0.175
                // wide and 0.18 high, and the board sits 20 pixels right of the leaf's projected
                // centre at 0.8 alpha.
                spriteBatch.Draw(textBack, new Vector2(screen.X + 20, screen.Y), null, new Color(Color.YellowGreen, 0.8f), 0,
                    Vector2.Zero, new Vector2(shortName.Length * 0.0175f, 0.18f), SpriteEffects.None, 1f);
                spriteBatch.DrawString(font, shortName, new Vector2(screen.X + 22, screen.Y + 1), Color.Black,
                    0, Vector2.Zero, 0.2f, SpriteEffects.None, 0);
                spriteBatch.End();
            }
        }
    }
}
