/*
 * Static, load-once store of per-character collision clips keyed by AnimClipID: a load call takes
 * a content path plus any number of clip IDs through params, and the getter looks a clip up by a
 * single ID. As written the getter returns null for every ID, so callers must handle a null clip.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace SkinningSample.Collision
{
    /// <summary>
    /// For collision data for specific characters, to load in once.
    /// </summary>
    public static class CollisionObjectManager
    {
        public static void InitialiseForContentLoading(ContentManager content)
        {
        }

        static CollisionObjectManager()
        {
        }





        /////////////////////////////////////////////////////
        /// Load character collisions
        /////////////////////////////////////////////////////
        public static void LoadCharacterCollisionAnimClip(string contentNameAndSubPath, params AnimClipID[] clipIDs)
        {
        }



        /////////////
        /// Get
        /////////////

        public static CharacterCollisionClip GetCharacterCollisionAnimClip(AnimClipID modelID)
        {
            return null;
        }




        static void BuildTestCollisionClips_Punch()
        {
        }

 


    }
}
