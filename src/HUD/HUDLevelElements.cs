using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


using RendavanXNAPatternsV2;
using RendavanXNAPatternsV2.HelpersSpecificToGame;
using RendavanXNAPatternsV2.TextureHelpers;
using RendavanXNAPatternsV2.GarbageFree;



namespace SkinningSample.HUD
{
    /// <summary>
    /// Has no members; nothing is done when it is constructed.
    /// </summary>
    class HUDLevelElements
    {
        public HUDLevelElements()
        {
            
        }
    }

   
}
