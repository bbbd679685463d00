/*
 * Turns key presses on the shared canvas into step-by-step navigation over a list of nodes. The
 * KeyDown handler only counts presses and flags Enter. A per-frame caller then uses LeafUpdate for
 * leaf lists or Update for branches. Those methods consume the pending input, move lastIndex by at
 * most one place, and return the selected node or its id. Enter and back can start a new
 * tree-drawing thread through DrawGraphicsTree, and ResetCounter repositions the index and drops
 * all pending input.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Graphics;

namespace _3D_FileExplorer
{
    public class KeyboardControl
    {

        /// <summary>
        /// Position in whichever list is being navigated; LeafUpdate and Update share it, so it
        /// carries over when the caller switches between them.
        /// </summary>
        int lastIndex = 0;
        /// <summary>
        /// Presses counted since the last update; any positive count moves only one step and is
        /// then zeroed, so three quick Up presses between frames still advance one place.
        /// </summary>
        int up = 0;
        int down = 0;
        int left = 0;
        int right = 0;
        int back = 0;
        bool enter = false;


        public KeyboardControl()
        {
            // Subscribes at construction, so Fe.canvas must already be set when this object is
            // created.
            Fe.canvas.KeyDown += new KeyEventHandler(Panel_KeyDown);

        }




        /// <summary>
        /// Only records input; nothing moves until LeafUpdate, Update or LastBranch reads these
        /// fields. The checks are independent ifs, so each key is tested against every group.
        /// </summary>
        private void Panel_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if(e.KeyCode == Keys.W || e.KeyCode == Keys.Up) //keys that move the finger along the list
            {
                up++;
            }
            if (e.KeyCode == Keys.S || e.KeyCode == Keys.Down)
            {
                down++;

            }
            if (e.KeyCode == Keys.D || e.KeyCode == Keys.Right)
            {
                right++;
            }
            if(e.KeyCode == Keys.A || e.KeyCode == Keys.Left)
            {
                left++;
            }
            if(e.KeyCode == Keys.Return)
            {
                enter = true;
            }
            if(e.KeyCode == Keys.Q || e.KeyCode == Keys.Back)
            {
                back++;
            }
        }


        /// <summary>
        /// 0 -  left boundary, lock on last node where you were
        /// 1 -  right, lock on last node where you were
        /// 2 - keep moving
        /// </summary>
        public Primitives LeafUpdate(List<Primitives> leafArray, string rootPath, out int load)
        {
            load = 2;
            

            // Order sets priority: up beats down, down beats enter, enter beats back, and the
            // lower ones stay pending for a later call.
            if(up>0)
            {
                // Example: with 3 leaves and lastIndex 2, Up keeps the index at 2, reports load 1
                // and returns the last leaf.
                if (lastIndex < leafArray.Count - 1)
                {
                    lastIndex++;
                    load = 2;
                }
                else
                {
                    load = 1;
                }
                up = 0;
                return leafArray[lastIndex];
            }
            else if(down>0)
            {
                if (lastIndex > 0)
                {
                    lastIndex--;
                    down = 0;
                    load = 2;
                    return leafArray[lastIndex];

                }
                else
                {
                    load = 0;
                    down = 0;
                    // Besides zeroing the index, this also discards any pending enter or back
                    // press.
                    ResetCounter(0);
                    return leafArray[0];
                }
                
            }

            else if (enter)     //press open on selected
            {
                ((LeafPrimitive)leafArray[lastIndex]).opened = true;
                enter = false;
                return leafArray[lastIndex];
            }

            
            else
            {
                if (back > 0)  //back to branch 
                {
                    back = 0;
                    // Starts rebuilding from rootPath, while this call still returns the current
                    // leaf.
                    DrawGraphicsTree.CreateNewThread(Fe.graphics.GraphicsDevice, rootPath, 0,true);
                }

                return leafArray[lastIndex];
            }
        }


        public long Update(GraphicalNode branch)
        {
            if (up > 0)
            {
                // Clamps at the last child without a boundary signal, unlike LeafUpdate.
                if (lastIndex < branch.Branch.Count - 1)
                {
                    lastIndex++;
                }
                up = 0;
                return branch.Branch[lastIndex].id;
            }
            else if(down>0)
            {
                // From index 1 or 0 the else branch sets 0, so the result matches a single step
                // down clamped at zero.
                if (lastIndex > 1)
                {
                    lastIndex--;
                    down = 0;
                    return branch.Branch[lastIndex].id;
                }
                else
                {

                    lastIndex = 0;
                    down = 0;
                    return branch.Branch[0].id; 
                }
                
            }
            else
            {
                // Enter and back can both act in one call; each starts a new thread and clears the
                // message board.
                if (enter)
                {
                    DrawGraphicsTree.CreateNewThread(Fe.graphics.GraphicsDevice);
                    enter = false;
                    Interface.messageBoard = "";
                }
                if (back > 0)
                {
                    back = 0;
                    DrawGraphicsTree.CreateNewThread(Fe.graphics.GraphicsDevice, Fe.par.defaultBranchLevel);
                    Interface.messageBoard = "";
                }
                return branch.Branch[lastIndex].id;
            }            
        }

        /// <summary>
        /// Handles only the back key, leaving the index and other pending presses untouched.
        /// </summary>
        public void LastBranch()
        {
            if (back > 0)
            {
                back = 0;
                DrawGraphicsTree.CreateNewThread(Fe.graphics.GraphicsDevice, Fe.par.defaultBranchLevel);
                Interface.messageBoard = "";
            }
        }

        /// <summary>
        /// Sets the position and drops every pending press, so input made before the list changed
        /// is not applied to the new one.
        /// </summary>
        public void ResetCounter(int index)
        {
            lastIndex = index;
            up = 0;
            down = 0;
            left = 0;
            right = 0;
            enter = false;
                back = 0;
        }
    }

}
