/*
 * Draws 2D labels over a 3D scene: type text for nearby cubes, and name tags on orange backing for
 * cylinders at or near the first cylinder's branch level. Draw makes two passes over the same
 * list, first cubes and then cylinders, so cylinder tags are drawn after the cube labels and
 * therefore over them. Each label is projected from the primitive's world-space center through the
 * viewport and is skipped unless that center lies inside the given frustum. Distance for
 * visibility and scaling comes from the static Fe.camera position, while projection uses the
 * camera passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace _3D_FileExplorer
{
    /// <summary>
    /// Owns one SpriteBatch and the backing texture, both created in the constructor, so an
    /// instance can only be built once the graphics device exists and the content manager can load
    /// the texture.
    /// </summary>
    class DrawTextLabels
    {
        SpriteBatch spriteBatch;
        GraphicsDevice graphicsDevice;
        SpriteFont font;
        ContentManager content;
        /// <summary>
        /// Stretched behind cylinder names and drawn at its pixel size multiplied by backScale.
        /// </summary>
        Texture2D textBack;

        public DrawTextLabels(GraphicsDevice graphicsDevice, SpriteFont font, ContentManager content)
        {
            this.graphicsDevice = graphicsDevice;
            this.font = font;
            this.content = content;

            spriteBatch = new SpriteBatch(graphicsDevice);

            // The asset path is resolved relative to the content manager's root directory.
            textBack = content.Load<Texture2D>(@"Textures\textback");
        }

        /// <summary>
        /// cylTree must be non-empty and must start with a Cylinder, because that element sets the
        /// branch-level threshold; an empty list makes the index throw, and any other first element
        /// makes the cast throw. Each label opens and closes its own sprite batch.
        /// </summary>
        public void Draw(Camera camera,List<Primitives> cylTree, BoundingFrustum boundingFrustum)
        {
            // Only cylinders at this level or higher, or one level below it, get tags; for
            // example, a first level of 4 lets levels 3 and up through.
            int cylinderBranchLevel = ((Cylinder)cylTree[0]).branchLevel;

            foreach (Primitives actualPrimitive in cylTree)
            {
                float camDistance = Vector3.Distance(Fe.camera.cameraPosition, actualPrimitive.center);
                // Text shrinks with distance: at 20 units the scale is 15/20 = 0.75, and below 10
                // units the 1.5 cap applies. At distance zero the division gives infinity, which
                // the cap also catches.
                float outScale = 15.0f / camDistance;
                if (outScale > 1.5f) outScale = 1.5f;

                // Only cubes within 100 units get a type label.
                if (camDistance < 100 && actualPrimitive is Cube)
                {
                    // Centers outside the frustum are skipped, which also keeps points behind the
                    // camera from being projected to meaningless screen positions.
                    if (boundingFrustum.Contains(actualPrimitive.center) == ContainmentType.Contains)
                    {
                        // The world matrix is identity because centers are already in world
                        // coordinates; the projected depth in Z is discarded.
                        Vector3 screenSpace = graphicsDevice.Viewport.Project(actualPrimitive.center, camera.projection, camera.view, Matrix.Identity);

                        Vector2 screenSpace2D = new Vector2();
                        screenSpace2D.X = screenSpace.X;
                        screenSpace2D.Y = screenSpace.Y;

                        spriteBatch.Begin();
                        // The black copy is drawn first, then the white one a pixel to its left,
                        // so the black shows as a shadow along the white text's right edge.
                        spriteBatch.DrawString(font, actualPrimitive.type, screenSpace2D, Color.Black, 0, Vector2.Zero, outScale / 4, SpriteEffects.None, 0f);
                        screenSpace2D.X = screenSpace2D.X - 1;
                        spriteBatch.DrawString(font, actualPrimitive.type, screenSpace2D, Color.White, 0, Vector2.Zero, outScale / 4, SpriteEffects.None, 0f);
                        spriteBatch.End();
                    }
                }
            }

            foreach (Primitives actualPrimitive in cylTree)
            {
                if (actualPrimitive is Cylinder)
                {
                    float camDistance = Vector3.Distance(Fe.camera.cameraPosition, actualPrimitive.center);

                    if (((Cylinder)actualPrimitive).branchLevel >= cylinderBranchLevel - 1)
                    {
                        // Weight bands choose both the distance window and the scale constants.
                        // Heavier cylinders are labeled farther out (80–500), middle ones at
                        // 30–150 and light ones at 30–80, with both ends of each window exclusive.
                        if (actualPrimitive.weight > 1.5)
                        {
                            if (camDistance < 500 && camDistance > 80)
                            {
                                // The scale grows with distance so that far tags stay readable: at
                                // 100 units it is 0.8, and from 125 units on it is capped at 1.
                                float outScale = 0.008f * camDistance;
                                if (outScale > 1.0) outScale = 1f;

                                if (boundingFrustum.Contains(actualPrimitive.center) == ContainmentType.Contains)
                                {
                                    Vector3 screenSpace = graphicsDevice.Viewport.Project(actualPrimitive.center, camera.projection, camera.view, Matrix.Identity);

                                    Vector2 screenSpace2D = new Vector2();
                                    screenSpace2D.X = screenSpace.X;
                                    screenSpace2D.Y = screenSpace.Y;

                                    // For example, weight 2 at distance 100 gives 2/12 × 0.8 ≈
                                    // 0.133 font scale.
                                    float size = 1f / 12 * actualPrimitive.weight * outScale;

                                    Vector2 backScale = new Vector2();
                                    // Width follows name length with a per-character factor that
                                    // shrinks as names get longer. A 10-character name at weight 2
                                    // and distance 100 gives 10 × 0.0065 × 1.0 × 2 × 0.8 = 0.104,
                                    // and the bracketed factor reaches zero at 30 characters.
                                    backScale.X = actualPrimitive.shortName.Length * 0.0065f * (1.5f - actualPrimitive.shortName.Length * 0.05f) * actualPrimitive.weight * outScale;
                                    backScale.Y = 0.07f * actualPrimitive.weight * outScale;

                                    spriteBatch.Begin();
                                    // The background is drawn before the text; in the batch's
                                    // default deferred order, the later text lands on top even
                                    // though both use layer depth 1.
                                    spriteBatch.Draw(textBack, screenSpace2D, null, new Color(Color.Orange, 0.8f), 0,
                                                                                         Vector2.Zero, backScale, SpriteEffects.None, 1f);

                                    // Text starts one pixel right of the background's left edge.
                                    screenSpace2D.X = screenSpace2D.X + 1;
                                    spriteBatch.DrawString(font, actualPrimitive.shortName, screenSpace2D, Color.Black, 0, Vector2.Zero, size, SpriteEffects.None, 1f);
                                    spriteBatch.End();
                                }
                            }
                        }
                        else if (actualPrimitive.weight > 1.3)
                        {
                            if (camDistance < 150 && camDistance > 30)
                            {
                                // Inside this band's 30–150 window, 0.1 × distance is always above
                                // 1, so outScale is always 1 here and the font scale is 0.1 ×
                                // weight.
                                float outScale = 0.1f * camDistance;
                                if (outScale > 1.0) outScale = 1f;

                                if (boundingFrustum.Contains(actualPrimitive.center) == ContainmentType.Contains)
                                {
                                    Vector3 screenSpace = graphicsDevice.Viewport.Project(actualPrimitive.center, camera.projection, camera.view, Matrix.Identity);

                                    Vector2 screenSpace2D = new Vector2();
                                    screenSpace2D.X = screenSpace.X;
                                    screenSpace2D.Y = screenSpace.Y;

                                    float size = 0.1f * actualPrimitive.weight * outScale;

                                    Vector2 backScale = new Vector2();
                                    backScale.X = actualPrimitive.shortName.Length * 0.009f * (1.5f - actualPrimitive.shortName.Length * 0.05f) * actualPrimitive.weight * outScale;
                                    backScale.Y = 0.07f * actualPrimitive.weight * outScale;

                                    spriteBatch.Begin();
                                    spriteBatch.Draw(textBack, screenSpace2D, null, new Color(Color.Orange, 0.8f), 0,
                                                                                         Vector2.Zero, backScale, SpriteEffects.None, 1f);

                                    screenSpace2D.X = screenSpace2D.X + 1;
                                    spriteBatch.DrawString(font, actualPrimitive.shortName, screenSpace2D, Color.Black, 0, Vector2.Zero, size, SpriteEffects.None, 1f);
                                    spriteBatch.End();
                                }
                            }
                        }
                        else if (actualPrimitive.weight <= 1.3)
                        {
                            if (camDistance < 80 && camDistance > 30)
                            {
                                // As in the band above, any distance over 30 caps this at 1, so
                                // the font scale is weight/7, for example about 0.186 at weight
                                // 1.3.
                                float outScale = 0.1f * camDistance;
                                if (outScale > 1.0) outScale = 1f;

                                if (boundingFrustum.Contains(actualPrimitive.center) == ContainmentType.Contains)
                                {
                                    Vector3 screenSpace = graphicsDevice.Viewport.Project(actualPrimitive.center, camera.projection, camera.view, Matrix.Identity);

                                    Vector2 screenSpace2D = new Vector2();
                                    screenSpace2D.X = screenSpace.X;
                                    screenSpace2D.Y = screenSpace.Y;

                                    float size = 1f / 7 * actualPrimitive.weight * outScale;

                                    Vector2 backScale = new Vector2();
                                    // This band uses a wider per-character factor and a taller
                                    // backing (0.1) than the heavier bands, in step with its
                                    // larger weight/7 text scale.
                                    backScale.X = actualPrimitive.shortName.Length * 0.012f * (1.5f - actualPrimitive.shortName.Length * 0.05f) * actualPrimitive.weight * outScale;
                                    backScale.Y = 0.1f * actualPrimitive.weight * outScale;

                                    spriteBatch.Begin();
                                    // The lightest band gets a more transparent backing, at alpha
                                    // 0.7 instead of 0.8.
                                    spriteBatch.Draw(textBack, screenSpace2D, null, new Color(Color.Orange, 0.7f), 0,
                                                                                         Vector2.Zero, backScale, SpriteEffects.None, 1f);

                                    screenSpace2D.X = screenSpace2D.X + 1;
                                    spriteBatch.DrawString(font, actualPrimitive.shortName, screenSpace2D, Color.Black, 0, Vector2.Zero, size, SpriteEffects.None, 1f);
                                    spriteBatch.End();
                                }
                            }
                        }
                    }
                    
                }
            }
        }
    }
}
