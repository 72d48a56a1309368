/*
 * Keeps a static registry of skinned models and their animation data, keyed by the integer value
 * of AnimModelID. InitialiseForContentLoading must run first to supply the ContentManager. Each
 * per-character Load_ method then loads a model asset, registers it through
 * LoadAnimationModelAndData, reads its AnimationData back out of the registry and cuts it into
 * named clips with BuildAnimClip. Other code reads the registry through the getters, which return
 * null for IDs that were never loaded, and can ask for a new model wrapper or controller per ID.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;




namespace SkinningSample
{
    public static class AnimationModelManager
    {

        // Data
        internal interface Ellie
        {
            void BuildAnimController();
        }

        /// <summary>
        /// Both stay null until InitialiseForContentLoading runs. Every loader and LoadTexture
        /// dereferences contentManager, so calling them before initialisation throws a
        /// NullReferenceException.
        /// </summary>
        static ContentManager contentManager;
        static GraphicsDevice graphicsDevice;

        // Lifetimes still in effect
        static Dictionary<int, AnimModelListItem> animModelsAndDataList;





        // Methods
        static AnimationModelManager()
        {
            contentManager = null;
            graphicsDevice = null;

            // Lifetimes still in effect
            animModelsAndDataList = new Dictionary<int, AnimModelListItem>();
        }





        /// <summary>
        /// Called by main game class, game1.cs.
        /// </summary>
        /// <param name="content"></param>
        public static void InitialiseForContentLoading(ContentManager content, GraphicsDevice graphics)
        {
            contentManager = content;
            graphicsDevice = graphics;

            DebugTest_FindOutAboutGraphicsAdapters();
        }



        private static void DebugTest_FindOutAboutGraphicsAdapters()
        {
            GraphicsAdapter primary = GraphicsAdapter.DefaultAdapter;

            if (primary != null)
            {
                DisplayMode currentMode = primary.CurrentDisplayMode;
            }
        }





        /// <summary>
        /// Loads the Model through the content pipeline and expects its Tag to hold SkinningData.
        /// If it does not, the method returns without registering anything, so the ID stays
        /// unregistered (or keeps any earlier entry). The Load_ methods then skip clip building
        /// because GetAnimationData returns null. Otherwise it stores a BGameAnimModel wrapper and
        /// an AnimationData built from the ID and skinning data under modelID.
        /// </summary>
        public static void LoadAnimationModelAndData(string  contentNameAndSubPath,
                                                     AnimModelID modelID)
        {
            // Load the main model here.
            Model model = contentManager.Load<Model>(contentNameAndSubPath);
            // The "as" cast yields null instead of throwing when the Tag holds some other type.
            SkinnedModel.SkinningData data = model.Tag as SkinnedModel.SkinningData;
            if (model == null || data == null)
            {
                return;
            }

            

            // Create wrappers.


            AnimModelListItem animModelListItem = new AnimModelListItem();
            animModelListItem.model = new BGameAnimModel(model);
                
            
            animModelListItem.animData = new AnimationData(modelID, data);


            // Add items to the collection.
            AnimationModelManager.AddAnimModelListItem(modelID, animModelListItem);
        }



        /// <summary>
        /// Retrieve the animation model from our collections system.
        /// </summary>
        /// <param name="modelID">The AnimModelID of the object in question.</param>
        /// <returns>The model.</returns>
        private static BGameAnimModel GetAnimationModel(AnimModelID modelID)
        {
            AnimModelListItem itemFound = GetAnimModelListItem(modelID);
            if (itemFound == null)
            {
                return null;
            }
            return itemFound.model;
        }
        /// <summary>
        /// Constructs a new BGameAnimModel from the registered one on every call, so each caller
        /// receives a distinct wrapper object while the registered one stays in the list.
        /// </summary>
        public static BGameAnimModel GetNewInstanceOfAnimationModel(AnimModelID modelID)
        {
            AnimModelListItem itemFound = GetAnimModelListItem(modelID);
            if (itemFound == null)
            {
                return null;
            }
            return new BGameAnimModel(itemFound.model);
        }




        /// <summary>
        /// Retrieve the animation data from our collections system.
        /// </summary>
        /// <param name="modelID">The AnimModelID of the object in question.</param>
        /// <returns>The animation data.</returns>
        public static AnimationData GetAnimationData(AnimModelID modelID)
        {
            AnimModelListItem itemFound = GetAnimModelListItem(modelID);
            if (itemFound == null)
            {
                return null;
            }
            return itemFound.animData;
        }




        /// <summary>
        /// The enum is cast to int to form the key. On a miss, TryGetValue leaves itemFound null,
        /// which is how every getter here reports an unloaded ID.
        /// </summary>
        private static AnimModelListItem GetAnimModelListItem(AnimModelID modelID)
        {
            AnimModelListItem itemFound = null;
            int key = (int)modelID;
            animModelsAndDataList.TryGetValue(key, out itemFound);
            return itemFound;
        }

        private static void AddAnimModelListItem(AnimModelID modelID, AnimModelListItem item)
        {
            int key = (int)modelID;
            // The indexer adds or overwrites, so registering the same ID twice replaces the
            // earlier item instead of throwing as Dictionary.Add would.
            animModelsAndDataList[key] = item;
        }




        /// <summary>
        /// Returns null when the ID was never loaded. Otherwise the controller is built from that
        /// ID's AnimationData, including whatever clips the Load_ method has added to it.
        /// </summary>
        public static AnimModelController GetNewInstanceOfAnimModelController(AnimModelID modelID)
        {
            AnimModelListItem itemFound = GetAnimModelListItem(modelID);
            AnimationData animData = GetAnimationData(modelID);
            if (itemFound == null)
            {
                return null;
            }

            AnimModelController controller = new AnimModelController(animData);
            return controller;
        }
        
        
        




        public static void Load_TestDummy()
        {

            Load_TestDummy_Actual();
        }
        private static void Load_TestDummy_Actual()
        {
            // The asset name and the ID match here. The other loaders show they need not match,
            // since lookups always go by ID.
            LoadAnimationModelAndData("TestDummy", AnimModelID.TestDummy);

            AnimationData animData = GetAnimationData(AnimModelID.TestDummy);
            if (animData != null)
            {
                // Each call registers one clip ID with a pair of values on this model's data, and
                // in every pair here the second value is larger than the first. Neighbouring
                // ranges can overlap: KnockDown ends at 9166.3 while FlipBackUp starts at
                // 9149.634.
                animData.BuildAnimClip(AnimClipID.TestDummy_Walk, 1918, 1978);
                animData.BuildAnimClip(AnimClipID.TestDummy_Walk_Hardman, 1136, 1175);

                animData.BuildAnimClip(AnimClipID.TestDummy_Stance, 83.33f, 1066.624f);

                animData.BuildAnimClip(AnimClipID.TestDummy_Punch, 3466.528f, 3783.1821f);

                // @HACK - check this.
                animData.BuildAnimClip(AnimClipID.TestDummy_Jump, 2416.57f, 3099.876f);

                animData.BuildAnimClip(AnimClipID.TestDummy_JumpKick, 3133.208f, 3433.196f);

                animData.BuildAnimClip(AnimClipID.TestDummy_Dash, 5133.128f, 6133.088f);
                animData.BuildAnimClip(AnimClipID.TestDummy_LeftJab, 3799.8481f, 4116.502f);
                animData.BuildAnimClip(AnimClipID.TestDummy_StomachPunch, 4133.168f, 4616.482f);
                animData.BuildAnimClip(AnimClipID.TestDummy_Uppercut, 4633.148f, 5116.462f);
                animData.BuildAnimClip(AnimClipID.TestDummy_DashingUppercut, 6149.754f, 7133.0483f);
                animData.BuildAnimClip(AnimClipID.TestDummy_Grab, 7149.7144f, 7633.0283f);
                animData.BuildAnimClip(AnimClipID.TestDummy_Headbutt, 7649.6943f, 8133.0083f);

                animData.BuildAnimClip(AnimClipID.TestDummy_KnockBack, 8149.6743f, 8632.988f);


                animData.BuildAnimClip(AnimClipID.TestDummy_KnockDown, 8649.654f, 9166.3f);
                animData.BuildAnimClip(AnimClipID.TestDummy_FlipBackUp, 9149.634f, 9632.948f);
                animData.BuildAnimClip(AnimClipID.TestDummy_SpecialPowerMove, 9649.614f, 10632.908f);

                animData.BuildAnimClip(AnimClipID.TestDummy_Pickup, 10649.574f, 11132.889f);

                animData.BuildAnimClip(AnimClipID.TestDummy_GroundPunch, 1068, 1094f);
                animData.BuildAnimClip(AnimClipID.TestDummy_Throw, 1638, 1673f);

            }
        }





        public static void Load_Robot()
        {
            // Registered under AnimModelID.Robot. The clip values below are reused unchanged by
            // Load_RobotMayor.
            LoadAnimationModelAndData("Robot", AnimModelID.Robot);
            AnimationData animData = GetAnimationData(AnimModelID.Robot);
            if (animData != null)
            {
                // Ranges here may nest or touch: Robot_Flame (10 to 30) lies inside Robot_Stance
                // (0 to 30), and Robot_Roar ends at 720, where Robot_Die begins.
                animData.BuildAnimClip(AnimClipID.Robot_Stance, 0, 30);
                animData.BuildAnimClip(AnimClipID.Robot_Walk, 1146, 1376);
                animData.BuildAnimClip(AnimClipID.Robot_Run, 200, 280);
                animData.BuildAnimClip(AnimClipID.Robot_Jump, 300, 460);

                animData.BuildAnimClip(AnimClipID.Robot_FootStompShort, 1085, 1145);

                animData.BuildAnimClip(AnimClipID.Robot_Die, 720, 1020);
                animData.BuildAnimClip(AnimClipID.Robot_Roar, 550, 720);
                animData.BuildAnimClip(AnimClipID.Robot_Flame, 10, 30);
                animData.BuildAnimClip(AnimClipID.Robot_TurningLeft, 1025, 1085);
            }
        }





        public static void Load_RobotMayor()
        {
            // The "RobotMayor" asset is stored under AnimModelID.RobotEndGameBoss, so later
            // getters and controllers must ask for that ID.
            LoadAnimationModelAndData("RobotMayor", AnimModelID.RobotEndGameBoss);
            AnimationData animData = GetAnimationData(AnimModelID.RobotEndGameBoss);
            if (animData != null)
            {
                // Same value pairs as Load_Robot, registered under the RobotMayor clip IDs
                // instead.
                animData.BuildAnimClip(AnimClipID.RobotMayor_Stance, 0, 30);
                animData.BuildAnimClip(AnimClipID.RobotMayor_TurningLeft, 1025, 1085);
                animData.BuildAnimClip(AnimClipID.RobotMayor_Walk, 1146, 1376);
                animData.BuildAnimClip(AnimClipID.RobotMayor_Run, 200, 280);
                animData.BuildAnimClip(AnimClipID.RobotMayor_Jump, 300, 460);

                animData.BuildAnimClip(AnimClipID.RobotMayor_FootStompShort, 1085, 1145);

                animData.BuildAnimClip(AnimClipID.RobotMayor_Die, 720, 1020);
                animData.BuildAnimClip(AnimClipID.RobotMayor_Roar, 550, 720);
                animData.BuildAnimClip(AnimClipID.RobotMayor_Flame, 10, 30);
            }
        }





        public static void Load_LeroyWaistcoat()
        {
            LoadAnimationModelAndData("LeroyWaistcoat", AnimModelID.LeroyWaistcoat);
            AnimationData animData = GetAnimationData(AnimModelID.LeroyWaistcoat);
            if (animData != null)
            {
                animData.BuildAnimClip(AnimClipID.LeroyWaistcoat_Walk, 66f, 125f);
                // This clip ID carries the Leroy_ prefix rather than LeroyWaistcoat_. Its range
                // 1735 to 1795 is also used for the sideways walk of the woman, Barger and Thrower
                // models.
                animData.BuildAnimClip(AnimClipID.Leroy_WalkSideways_Left, 1735f, 1795f);
                animData.BuildAnimClip(AnimClipID.LeroyWaistcoat_Stance, 5f, 64f);
                animData.BuildAnimClip(AnimClipID.LeroyWaistcoat_Punch, 208f, 227f);
                // The KnockBack, KnockDown and FlipBackUp pairs (489 to 518, 519 to 550, 549 to
                // 578) are repeated in the Woman, Barger and Thrower loaders.
                animData.BuildAnimClip(AnimClipID.LeroyWaistcoat_KnockBack, 489f, 518f);
                animData.BuildAnimClip(AnimClipID.LeroyWaistcoat_KnockDown, 519f, 550f);
                animData.BuildAnimClip(AnimClipID.LeroyWaistcoat_FlipBackUp, 549f, 578f);
                animData.BuildAnimClip(AnimClipID.LeroyWaistcoat_Jump, 145f, 186f);
                animData.BuildAnimClip(AnimClipID.LeroyWaistcoat_JumpKick, 188f, 206f);
                animData.BuildAnimClip(AnimClipID.LeroyWaistcoat_Kick, 1567f, 1607);
                animData.BuildAnimClip(AnimClipID.LeroyWaistcoat_Idle1, 1527, 1537);

                animData.BuildAnimClip(AnimClipID.LeroyWaistcoat_ZombieWalk, 1275, 1395);
                animData.BuildAnimClip(AnimClipID.LeroyWaistcoat_ZombieLurch, 1396, 1456);
                animData.BuildAnimClip(AnimClipID.LeroyWaistcoat_ZombieStance, 1796, 1856);
            }
        }






        public static void Load_Woman()
        {
            LoadAnimationModelAndData("Woman", AnimModelID.Woman);
            AnimationData animData = GetAnimationData(AnimModelID.Woman);
            if (animData != null)
            {
                animData.BuildAnimClip(AnimClipID.Woman_Walk, 700f, 760f);
                animData.BuildAnimClip(AnimClipID.Woman_WalkSideways_Left, 1735f, 1795f);
                animData.BuildAnimClip(AnimClipID.Woman_Stance, 977f, 1037f);
                animData.BuildAnimClip(AnimClipID.Woman_KnockBack, 489f, 518f);
                animData.BuildAnimClip(AnimClipID.Woman_KnockDown, 519f, 550f);
                animData.BuildAnimClip(AnimClipID.Woman_FlipBackUp, 549f, 578f);

                animData.BuildAnimClip(AnimClipID.Woman_BackFlip, 806f, 866f);
                animData.BuildAnimClip(AnimClipID.Woman_TurningKick, 761f, 806f);
                animData.BuildAnimClip(AnimClipID.Woman_Slap, 866f, 906f);

                animData.BuildAnimClip(AnimClipID.Woman_BackStep, 1607, 1637);
            }
        }






        public static void Load_BargerAndScareD()
        {
            // The "Rush" asset is registered under AnimModelID.Barger.
            LoadAnimationModelAndData("Rush", AnimModelID.Barger);
            AnimationData animData = GetAnimationData(AnimModelID.Barger);
            if (animData != null)
            {
                animData.BuildAnimClip(AnimClipID.Barger_Run, 1095, 1135f);
                animData.BuildAnimClip(AnimClipID.Barger_Stance, 1857f, 1917f);
                animData.BuildAnimClip(AnimClipID.Barger_KnockBack, 489f, 518f);
                animData.BuildAnimClip(AnimClipID.Barger_KnockDown, 519f, 550f);
                animData.BuildAnimClip(AnimClipID.Barger_FlipBackUp, 549f, 578f);
                animData.BuildAnimClip(AnimClipID.Barger_RunningBarge, 1188, 1228f);
                animData.BuildAnimClip(AnimClipID.Barger_Punch, 208f, 227f);
                animData.BuildAnimClip(AnimClipID.Barger_WalkSideways_Left, 1735f, 1795f);
            }
        }






        public static void Load_ThrowerAndBlocker()
        {
            // The "Sven" asset is registered under AnimModelID.Thrower. Its Walk and Stance pairs
            // equal LeroyWaistcoat's, and its Throw pair equals TestDummy_Throw's.
            LoadAnimationModelAndData("Sven", AnimModelID.Thrower);
            AnimationData animData = GetAnimationData(AnimModelID.Thrower);
            if (animData != null)
            {
                animData.BuildAnimClip(AnimClipID.Thrower_Walk, 66f, 125f);
                animData.BuildAnimClip(AnimClipID.Thrower_WalkSideways_Left, 1735f, 1795f);
                animData.BuildAnimClip(AnimClipID.Thrower_Stance, 5f, 64f);
                animData.BuildAnimClip(AnimClipID.Thrower_KnockBack, 489f, 518f);
                animData.BuildAnimClip(AnimClipID.Thrower_KnockDown, 519f, 550f);
                animData.BuildAnimClip(AnimClipID.Thrower_FlipBackUp, 549f, 578f);

                animData.BuildAnimClip(AnimClipID.Thrower_Throw, 1638f, 1673f);
                animData.BuildAnimClip(AnimClipID.Thrower_Block, 1457f, 1467f);
                animData.BuildAnimClip(AnimClipID.Thrower_Taunt, 1467f, 1527f);
                animData.BuildAnimClip(AnimClipID.Thrower_Headbutt, 459f, 488f);
            }
        }

        /// <summary>
        /// Goes through the same ContentManager as the models, so InitialiseForContentLoading must
        /// have run first. XNA's ContentManager returns the cached instance when the same name is
        /// loaded again.
        /// </summary>
        public static Texture2D LoadTexture(string name)
        {
            return contentManager.Load<Texture2D>(name);
        }
    }
}




namespace SkinningSample
{
    /// <summary>
    /// Pairs a model wrapper with its animation data. LoadAnimationModelAndData fills both fields
    /// before the item is stored.
    /// </summary>
    class AnimModelListItem
    {
        // Data
        internal BGameAnimModel model;
        internal AnimationData animData;

        // Methods
        internal AnimModelListItem()
        {
            this.model = null;
            this.animData = null;
        }
    }

    class Timelines
    {

    }


    class EventsTimneline
    {

    }
}
