/*
 * HUDLevelElements holds no fields, and its constructor does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


using EddsXNAPatternsV2;
using EddsXNAPatternsV2.GarbageFree;



namespace SkinningSample.HUD
{
    class HUDLevelElements
    {
        public HUDLevelElements()
        {
            
        }
    }

   
}
