using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SkinningSample.FrontEnd
{
    //////////
    //GUIItem//
    //////////

    #region GUI
    /// <summary>
    /// Base class for the items held by a GUI.
    /// </summary>
    class GUIItem
    {
        /// <summary>
        /// The parent GUI, must not be null!
        /// </summary>
        internal GUI parentGUI;

        /// <summary>
        /// A flag signifying whether the GUI item has a focus on it and
        /// can hence determine it's own behaviour upon key inputs.
        /// </summary>
        internal bool hasFocus;

        /// <summary>
        /// Constructor
        /// </summary>
        internal GUIItem()
        {
            // The parent GUI has to be assigned before Draw is called, because subclasses use its
            // spriteBatch and font.
            parentGUI = null;
            hasFocus = false;
        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        internal virtual void LoadContent(ContentManager content)
        {
        }

        /// <summary>
        /// Allows the GUIItem to run logic such as updating the world,
        /// player values, etc.
        /// </summary>
        /// <param name="joypad">The joypad to read input from.</param>
        internal virtual void Update(Joypad joypad)
        {
        }

        /// <summary>
        /// This is called when the GUIItem may draw itself.
        /// </summary>
        internal virtual void Draw()
        {
        }
    }

    #endregion

    //////////////
    //GUITextBox//
    //////////////

    #region GUITextBox
    class GUITextBox : GUIItem
    {
        internal GUITextBox(float left, float top, string text)
            : this (new Vector2(left, top), text)
        {
        }
        internal GUITextBox(Vector2 position, string text)
        {
            positionOfText = position;
            Text = text;
            colour = Color.White;
        }

        /// <summary>
        /// Each call opens and closes its own sprite batch, so it must not be called from inside
        /// another Begin/End pair.
        /// </summary>
        internal override void Draw()
        {
            parentGUI.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            parentGUI.spriteBatch.DrawString(parentGUI.defaultFont, Text,
                positionOfText, colour);
            parentGUI.spriteBatch.End();
        }

        Vector2 positionOfText;
        string Text;
        Color colour;
    }
    #endregion




}
