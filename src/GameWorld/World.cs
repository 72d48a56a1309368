/*
 * Keeps every active character in a dictionary from reference number to a linked-list node, with
 * the list itself fixing the order of updates, pair tests and drawing. The human players always
 * sit at the front of that list. UpdateWorld runs one frame in a fixed sequence: level scripting,
 * AI, controllers, clamping to the background and personal spaces, animation and collision,
 * pairwise hits, removal of characters marked for deletion, grab pairing, and finally the camera.
 * Starting a level loads a background, resets the ID counter, the level events and the pickups,
 * and builds a new level-state object. The nested Pickups, LevelEvents and BG classes hold
 * pickups, scripted spawns and story flags, and the scrolling camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.GarbageFree;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

using SkinningSample.Background;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.HUD;
using SkinningSample.Collision;
using SkinningSample.Particles;
using SkinningSample.EnergyAndPickups;
using SkinningSample.AI;
using SkinningSample.Gamer;
using SkinningSample.GameLevelStatesFlow;


namespace SkinningSample.GameWorld
{
    /// <summary>
    /// Static hub shared by the whole game; every member is static, so all state lives for the
    /// process and is reset only by the level and game restart methods below.
    /// </summary>
    public static class World
    {

        /// <summary>
        /// Caps the ID counter through CanAddCharacterToWorld and sizes the LevelEvents arrays. A
        /// character's world ID is used directly as its level-event slot index, so an ID of 300 or
        /// more has no event slot.
        /// </summary>
        const int MaximumNumberOfCharacters = 300;

        /// <summary>
        /// Gives constant-time lookup and removal by reference number without walking the list.
        /// Every add and remove must update this and worldItemsList together, or lookups and
        /// iteration will disagree.
        /// </summary>
        public static Dictionary<int, LinkedListNode<WorldItem>> worldItemsDictionary = new Dictionary<int, LinkedListNode<WorldItem>>(100);
        /// <summary>
        /// Iteration order for all per-frame passes. AddWorldItem puts the two player IDs at the
        /// front, so players are updated first and are always the outer item of each pair test.
        /// </summary>
        public static LinkedList<WorldItem> worldItemsList = new LinkedList<WorldItem>();

        /// <summary>
        /// Owns the loaded background and its camera; the nested BG class wraps most camera access
        /// through this instance.
        /// </summary>
        public static BackgroundStagesManager Background = new BackgroundStagesManager();

        /// <summary>
        /// Counter handed out by GetNextFreeCharacterWorldID. It starts at 0, and
        /// ResetWorldIDAllocatorForNewLevel sets it back to 50 at each level start.
        /// </summary>
        public static int nextFreeDebugWorldID = 0;
        /// <summary>
        /// Replaced by InitialiseLevel and updated once per frame from LevelEvents.UpdateGameLevel;
        /// it is null until the first level is initialised, and the null checks there skip it.
        /// </summary>
        public static GameLevelStates gameLevelState = null;

        /// <summary>
        /// Written only by SetPauseState and the two toggle methods; other code reads them through
        /// the properties below.
        /// </summary>
        private static bool pausedCharacterUpdate = false;
        private static bool pausedWholeGame = false;
        /// <summary>
        /// Records which pad paused the whole game; every unpause path and the whole-game toggle
        /// put it back to PlayerIndex.One.
        /// </summary>
        public static PlayerIndex pauserOfGame = PlayerIndex.One;

        //-- temp for debug --
        public static Buttons debug_LastDirection = Buttons.DPadRight;
        /// <summary>
        /// Cycles 0, 1, 2 in Debug_AddCharacter_CycleCharacterPlacementYValue to spread debug
        /// spawns over three depths.
        /// </summary>
        public static int debug_CycleCharacterPlacementYValue = 0;

        
        //-- some stuffz to show on HUD --

        public static bool PausedCharacterUpdate
        {
            get { return World.pausedCharacterUpdate; }
        }
        public static bool PausedWholeGame
        {
            get { return World.pausedWholeGame; }
        }


        /// <summary>
        /// Incremented once at the end of each UpdateWorld and zeroed in ResetForLevelStart, so it
        /// counts world updates since the current level began.
        /// </summary>
        public static int level_FrameCounterHack = 0;



        //--------------------------------


        #region WORLD ITEM
        private static bool DoesWorldItemExistAlready(CharacterWorldIDs id)
        {
            // Enum overload; world IDs and dictionary keys are the same integers.
            return DoesWorldItemExistAlready((int)id);
        }

        private static bool DoesWorldItemExistAlready(int referenceNumber)
        {
            return World.worldItemsDictionary.ContainsKey(referenceNumber);
        }

        /// <summary>
        /// Registers an item under a reference number. If the number is already in use, the
        /// existing node keeps its place in the list and only its payload is swapped. The item it
        /// held is not returned for recycling. A new number gets a new node in both collections.
        /// </summary>
        private static void AddWorldItem(WorldItem item, int referenceNumber)
        {
            LinkedListNode<WorldItem> newNode = null;
            if (World.worldItemsDictionary.ContainsKey(referenceNumber) == true)
            {
                World.worldItemsDictionary.TryGetValue(referenceNumber, out newNode);
                // Replacing the payload in place keeps the dictionary and the list consistent,
                // because both already point at this node.
                newNode.Value = item;
            }
            else
            {
                newNode = new LinkedListNode<WorldItem>(item);
                World.worldItemsDictionary.Add(referenceNumber, newNode);

                // Player nodes go to the front so controller, collision and draw passes reach the
                // players before any AI character; all other IDs are appended in arrival order.
                if ((int)CharacterWorldIDs.PlayerOneSide == referenceNumber ||
                    (int)CharacterWorldIDs.PlayerTwoSide == referenceNumber)
                {
                    World.worldItemsList.AddFirst(newNode);
                }
                else            
                {
                    World.worldItemsList.AddLast(newNode);                
                }
            }
        }



        /// <summary>
        /// Detaches the character's AI player first, whether or not it is registered in the world.
        /// It then removes the node from both collections and hands the character back to
        /// WorldCharacterCreator. If the reference number is not found, nothing is removed and the
        /// character is not recycled.
        /// </summary>
        private static void RemoveWorldCharacter(WorldCharacter charactToRemove)
        {
            AIWorld.RemoveWorldCharactersAIPlayer(charactToRemove);

            int key = charactToRemove.referenceNumber;
            LinkedListNode<WorldItem> resultNode;
            if (World.worldItemsDictionary.TryGetValue(key, out resultNode) == true)
            {
                // LinkedList.Remove detaches the node and clears its Next link, which is why the
                // callers that remove while walking the list save Next before calling here.
                World.worldItemsList.Remove(resultNode);
                World.worldItemsDictionary.Remove(key);
                WorldCharacterCreator.ReturnForRecycling(charactToRemove);
            }
        }


        /// <summary>
        /// Returns null when the number is not registered; callers cast the result with 'as' and
        /// test for null.
        /// </summary>
        private static WorldItem GetWorldItem(CharacterWorldIDs id)
        {
            return GetWorldItem((int)id);
        }
        private static WorldItem GetWorldItem(int referenceNumber)
        {
            WorldItem item = null;
            LinkedListNode<WorldItem> node;
            if (World.worldItemsDictionary.TryGetValue(referenceNumber, out node) == true)
            {
                item = node.Value;
            }

            return item;
        }



        /// <summary>
        /// Any value other than PlayerOne is treated as player two. The result is null if that
        /// player is not in the world or the stored item is not a WorldCharacter.
        /// </summary>
        public static WorldCharacter GetHumanPlayerWorldItem(PlayerNumber playerNumber)
        {
            WorldCharacter returnItem = null;
            if (playerNumber == PlayerNumber.PlayerOne)
            {
                returnItem = GetWorldItem(CharacterWorldIDs.PlayerOneSide) as WorldCharacter;
            }
            else
            {
                returnItem = GetWorldItem(CharacterWorldIDs.PlayerTwoSide) as WorldCharacter;
            }

            return returnItem;
        }

        /// <summary>
        /// Does nothing if the chosen player is absent, so it is harmless to call before the
        /// players have been added.
        /// </summary>
        public static void SetHumanPlayerPosition(PlayerNumber playerNumber, Vector3 pos)
        {
            WorldCharacter player = null;
            if (playerNumber == PlayerNumber.PlayerOne)
            {
                player = GetWorldItem(CharacterWorldIDs.PlayerOneSide) as WorldCharacter;
            }
            else
            {
                player = GetWorldItem(CharacterWorldIDs.PlayerTwoSide) as WorldCharacter;
            }

            if (player != null)
            {
                player.SetPosition(pos);
            }
        }

        /// <summary>
        /// Refreshes the HUD energy bar for the player: the character's current energy is passed
        /// for both energy arguments, together with its full gauge amount, and the bar is chosen by
        /// the character's screen side. Nothing on the character is written here, and an absent
        /// player is skipped.
        /// </summary>
        public static void Energy_ResetEnergyToFullLife(PlayerNumber playerNumber)
        {
            WorldCharacter WC = null;
            if (playerNumber == PlayerNumber.PlayerOne)
            {
                WC = GetWorldItem(CharacterWorldIDs.PlayerOneSide) as WorldCharacter;
            }
            else
            {
                WC = GetWorldItem(CharacterWorldIDs.PlayerTwoSide) as WorldCharacter;
            }

            if (WC != null)
            {
                int lifespan = WC.Energy_GetFullLifeGaugeAmount();
                int energy = WC.Energy_GetEnergyLevel();
                HUDManager.UpdatePlayerEnergyBar(WC.PlayerScreenSide, energy, energy, lifespan);
            }
        }


        /// <summary>
        /// Works for any registered character, human or AI; an unknown ID or a non-character item
        /// is ignored.
        /// </summary>
        public static void SetPlayerPosition(CharacterWorldIDs id, Vector3 pos)
        {
            WorldCharacter player = null;

            player = GetWorldItem(id) as WorldCharacter;

            if (player != null)
            {
                player.SetPosition(pos);
            }
        }

        /// <summary>
        /// Post-increment, so the value returned is the counter before advancing. Right after a
        /// level start this returns 50, then 51, and so on. There is no bound check here;
        /// CanAddCharacterToWorld is a separate test.
        /// </summary>
        public static CharacterWorldIDs GetNextFreeCharacterWorldID()

        {
            int returnValue = nextFreeDebugWorldID++;

            return (CharacterWorldIDs)returnValue;
        }

        /// <summary>
        /// IDs handed out after this start at 50.
        /// </summary>
        public static void ResetWorldIDAllocatorForNewLevel()
        {
            nextFreeDebugWorldID = 50;
        }


        /// <summary>
        /// True while the counter is below 300. For example, it is still true at 299, and the next
        /// allocation then returns 299.
        /// </summary>
        public static bool CanAddCharacterToWorld()
        {
            return nextFreeDebugWorldID < World.MaximumNumberOfCharacters;
        }


        /// <summary>
        /// Wraps the pad index in a new PlayerInput and always uses PlayerOneSide, whatever the
        /// pad.
        /// </summary>
        private static void AddHumanCharacterToWorld(CharacterNames characterName, CharacterWorldIDs id,
														PlayerIndex joypadIndex, Vector3 world_pos)
        {
            PlayerInput pInput = new PlayerInput(joypadIndex);
            World.AddHumanCharacterToWorld(characterName, id, pInput, world_pos, PlayerSide.PlayerOneSide);
        }


        /// <summary>
        /// Side one plays Ian and side two plays Zack; any other side value keeps the Ian default.
        /// atVeryBeginning places players at fixed coordinates near the start of the first screen.
        /// Otherwise BG.GetPlaceToStartPlayer places them 3 metres behind the current camera track.
        /// </summary>
        public static void AddHumanCharacterToWorld(PlayerSide side, CharacterWorldIDs id, PlayerInput player_input, bool atVeryBeginning)
        {
            CharacterNames characterName = CharacterNames.Ian;
            if (side == PlayerSide.PlayerOneSide)
            {
                characterName = CharacterNames.Ian;
            }
            else if (side == PlayerSide.PlayerTwoSide)
            {
                characterName = CharacterNames.Zack;
            }

			Vector3 pos = new Vector3(9f, 0f, 2f);
            if (atVeryBeginning)
            {
                // The fixed start X is 7; depth Z is 3 for side one and 1.5 for side two. Note
                // that BG.GetPlaceToStartPlayer gives side one 1.5 and side two 3.
                float slight_edge_right_of_first_screen = 7f;
                pos = new Vector3(slight_edge_right_of_first_screen, 0f, 2f);
                if (side == PlayerSide.PlayerOneSide)
                {
                    pos = new Vector3(slight_edge_right_of_first_screen, 0f, 3f);
                }
                if (side == PlayerSide.PlayerTwoSide)
                {
                    pos = new Vector3(slight_edge_right_of_first_screen, 0f, 1.5f);
                }

            }
            else
            {
                // new background code
                pos = World.BG.GetPlaceToStartPlayer(side);
            }

			World.AddHumanCharacterToWorld(characterName, id, player_input, pos, side);

		}


        /// <summary>
        /// Returns at once if the ID is already registered, so a second call for the same player
        /// changes nothing. This differs from AddWorldItem, which would swap the payload. The
        /// pooled character is refreshed with speed 0, no carried item, 1000 energy and a damage
        /// multiple of 1. It is then given human input, position, a facing of PiOver2 and its side,
        /// and finally registered.
        /// </summary>
        private static void AddHumanCharacterToWorld(CharacterNames characterName, CharacterWorldIDs id,
														PlayerInput player_input, Vector3 world_pos, PlayerSide side)
		{
            int reference = (int)id;
            if (World.DoesWorldItemExistAlready(id) == true)
            {
                return;
            }

            WorldCharacter pc = WorldCharacterCreator.GetRefreshedWorldCharacter(characterName, reference, 0f, 
                                                                                    PickupItemType.NotSet, 1000, 1f, WorldCharacterSpecialProperty.NotSet);
            pc.SetHumanPlayerController(player_input, null);
            pc.SetPosition(world_pos);
            // PiOver2 is the same heading used for AI characters that enter from the left edge.
            pc.characterController.Nav_SetDirectionTheCharacterIsFacing(MathHelper.PiOver2 * 1.0f);

            pc.hack_playerSide = side;

            // Human characters get no AIWorld registration, unlike AddAICharacterToWorld.
            World.AddWorldItem(pc, reference);
        }



        /// <summary>
        /// A negative offset means the left edge and is pushed 2 metres further left with a heading
        /// of PiOver2. A zero or positive offset is pushed 2 metres further right with the opposite
        /// heading, 3*PiOver2. For example, -1 becomes -3 and 4 becomes 6. Depth is fixed at 0.5 of
        /// the play area, and the character carries nothing.
        /// </summary>
        public static void AddAICharacterToWorldOutsideCameraView(CharacterNames characterName, CharacterWorldIDs id, float outside_left_or_right)
        {

            float faceDirection = 0.0f;
            if (outside_left_or_right < 0f)
            {
                outside_left_or_right -= 2f;
                faceDirection = MathHelper.PiOver2;
            }
            else
            {
                outside_left_or_right += 2f;
                faceDirection = MathHelper.TwoPi - MathHelper.PiOver2;
            }

            Vector3 pos = World.BG.HACK_GetPointOutideCurrentCameraView(outside_left_or_right, 0.5f);

            World.AddAICharacterToWorld(characterName, id, pos, faceDirection, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet);
        }



        /// <summary>
        /// Same edge logic as the overload above, but the caller chooses the play-area depth from 0
        /// to 1, the carried pickup and the special property.
        /// </summary>
        public static void AddAICharacterToWorldOutsideCameraView(CharacterNames characterName, CharacterWorldIDs id,
                                                                                float outside_left_or_right,
                                                                                float playarea_depth_0_1,
                                                                                PickupItemType itemCarrying,
                                                                                WorldCharacterSpecialProperty special)
        {
            float faceDirection = 0.0f;
            if (outside_left_or_right < 0f)
            {
                outside_left_or_right -= 2f;
                faceDirection = MathHelper.PiOver2;
            }
            else
            {
                outside_left_or_right += 2f;
                faceDirection = MathHelper.TwoPi - MathHelper.PiOver2;
            }

            Vector3 pos = World.BG.HACK_GetPointOutideCurrentCameraView(outside_left_or_right, playarea_depth_0_1);

            World.AddAICharacterToWorld(characterName, id, pos, faceDirection, itemCarrying, special);
        }


        /// <summary>
        /// Convenience overload with rotation 0 and no special property.
        /// </summary>
        public static void AddAICharacterToWorld(CharacterNames characterName, CharacterWorldIDs id, Vector3 world_pos, PickupItemType itemCarrying)
        {
            World.AddAICharacterToWorld(characterName, id, world_pos, 0f, itemCarrying, WorldCharacterSpecialProperty.NotSet);
        }

        /// <summary>
        /// Reads speed, maximum energy and damage multiple for the name from CharacterAttributes.
        /// It refreshes a pooled character with them, sets position and Y rotation, and then
        /// registers it twice under the same reference. There is no duplicate check: an ID already
        /// in use has its world payload swapped by AddWorldItem before the AI player is added.
        /// </summary>
        public static void AddAICharacterToWorld(CharacterNames characterName, CharacterWorldIDs id,
                                                    Vector3 world_pos, float rotationY, PickupItemType itemCarrying,
                                                    WorldCharacterSpecialProperty special)
        {
            int reference = (int)id;
            float velocity;
            int max_energy;
            float damageMultiple;

            CharacterAttributes.Get(characterName, out velocity, out max_energy, out damageMultiple);

            WorldCharacter wc = WorldCharacterCreator.GetRefreshedWorldCharacter(characterName, reference,
                                                                                    velocity, itemCarrying, max_energy, damageMultiple, special);

            wc.SetPosition(world_pos);
            wc.SetRotation(rotationY);


            World.AddWorldItem(wc, reference);
            // The AI player must share the world reference number, because RemoveWorldCharacter
            // removes it through the character when the character leaves.
            AIWorld.AddAIPlayer(wc.GetAIPlayer(), reference);
        }

        #endregion

        #region INPUT
        private static void GetInputForCharacters()
        {
        }

        /// <summary>
        /// Drives each character's controller in list order, players first. Items that are not
        /// WorldCharacter are skipped in this and the other per-character passes.
        /// </summary>
        private static void UpdateCharacterController()
        {
            foreach (WorldItem item in World.worldItemsList)
            {
                WorldCharacter character = item as WorldCharacter;
                if (character != null)
                {
                    character.Update_CharacterController();
                }
            }

        }


        /// <summary>
        /// Runs after positions have been clamped in UpdateWorld, so the animation and collision
        /// update starts from positions already kept inside the background.
        /// </summary>
        private static void UpdateCharacter_AnimationAndCollision()
        {
            foreach (WorldItem item in World.worldItemsList)
            {
                WorldCharacter character = item as WorldCharacter;
                if (character != null)
                {
                    character.Update_TranformAnimationAndCollision();
                }
            }
        }


        /// <summary>
        /// Collision messages are cleared on every item first, so each frame's messages come only
        /// from this frame's pair tests. The nested loops start the inner node after the outer one,
        /// so each unordered pair is tested once and no item is tested against itself. For example,
        /// 4 items give 6 tests.
        /// </summary>
        private static void ProcessHitCollisionsAndCharacterState()
        {
            World.ProcessHitCollisionsAndCharacterState_ClearCollisionMessages();

            for (LinkedListNode<WorldItem> worldItemNode1 = World.worldItemsList.First; worldItemNode1 != null; worldItemNode1 = worldItemNode1.Next)
            {
                for (LinkedListNode<WorldItem> worldItemNode2 = worldItemNode1.Next; worldItemNode2 != null; worldItemNode2 = worldItemNode2.Next)
                {
                    World.ProcessHitCollisionsWithWorldItems(worldItemNode1.Value, worldItemNode2.Value);
                }
            }
        }


        /// <summary>
        /// Runs over every item, not only characters, so every registered item needs a
        /// collisionObject.
        /// </summary>
        private static void ProcessHitCollisionsAndCharacterState_ClearCollisionMessages()
        {
            foreach (WorldItem item in World.worldItemsList)
            {
                item.collisionObject.ClearAllMessages();
            }

        }

        /// <summary>
        /// Only pairs where both items are characters reach the clip-versus-clip collision handler.
        /// </summary>
        private static void ProcessHitCollisionsWithWorldItems(WorldItem item1, WorldItem item2)
        {
            if (item1 == null || item2 == null)
            {
                return;
            }

            WorldCharacter character1 = item1 as WorldCharacter;
            WorldCharacter character2 = item2 as WorldCharacter;

            if (character1 != null && character2 != null)
            {
                CharacterCollisionObject.HandleCollisionClipsCollision(character1, character2);
            }

        }




        /// <summary>
        /// Visits each unordered pair once, in the same way as the hit pass; the pair is then
        /// checked in both directions below.
        /// </summary>
        private static void ProcessThrowRequest()
        {
            for (LinkedListNode<WorldItem> worldItemNode1 = World.worldItemsList.First; worldItemNode1 != null; worldItemNode1 = worldItemNode1.Next)
            {
                for (LinkedListNode<WorldItem> worldItemNode2 = worldItemNode1.Next; worldItemNode2 != null; worldItemNode2 = worldItemNode2.Next)
                {
                    World.ProcessThrowRequestsWorldItems(worldItemNode1.Value, worldItemNode2.Value);
                }
            }
        }

        /// <summary>
        /// Walks the list by node and saves Next before any removal, because removing the current
        /// node detaches it and clears its links. Characters whose controller is marked for
        /// deletion are reported and then removed.
        /// </summary>
        private static void RemoveDeadBodies()
        {
            LinkedListNode<WorldItem> worldItemNode1 = World.worldItemsList.First;
            LinkedListNode<WorldItem> nextNode;
            while (worldItemNode1 != null)
            {
                nextNode = worldItemNode1.Next;
                WorldCharacter character = worldItemNode1.Value as WorldCharacter;

                //-- REMOVE ITEMS -- marked for deletion
                if (character != null)
                {
                    if (character.characterController.MarkedForDeletion == true)
                    {
                        // Player status is sent before removal, while the character is still
                        // registered and has not yet been handed back for recycling.
                        World.UpdatePlayerStatus(character);
                        World.RemoveWorldCharacter(character);
                    }
                }

                worldItemNode1 = nextNode;

            }

        }


        /// <summary>
        /// Only human-controlled characters notify GamePlayers of a death, keyed by screen side; AI
        /// deaths stop here.
        /// </summary>
        private static void UpdatePlayerStatus(WorldCharacter player_character)
        {
            if (player_character.IsHumanControlled == false)
            {
                return;
            }

            GamePlayers.ReceiveMessage_PlayerHasDied(player_character.PlayerScreenSide);

        }


        /// <summary>
        /// Both characters need a collision object. The grab test is run once with each as the
        /// grabber, so either can start a grab within the same pair visit.
        /// </summary>
        private static void ProcessThrowRequestsWorldItems(WorldItem item1, WorldItem item2)
        {
            if (item1 == null || item2 == null)
            {
                return;
            }

            WorldCharacter character1 = item1 as WorldCharacter;
            WorldCharacter character2 = item2 as WorldCharacter;

            if (character1 != null && character2 != null)
            {
                CharacterCollisionObject cco1 = character1.GetCharacterCollisionObject();
                CharacterCollisionObject cco2 = character2.GetCharacterCollisionObject();

                if (cco1 != null && cco2 != null)
                {
                    ProcessThrowRequests_ProcessAttemptingGrab(character1, cco1, character2, cco2);
                    ProcessThrowRequests_ProcessAttemptingGrab(character2, cco2, character1, cco1);
                }
                
            }
        }


        /// <summary>
        /// A grab is coupled only when the first character is trying to grab and is both in throw
        /// range of the second and facing it.
        /// </summary>
        private static void ProcessThrowRequests_ProcessAttemptingGrab(WorldCharacter character1, CharacterCollisionObject cco1,
                                                                            WorldCharacter character2, CharacterCollisionObject cco2)
        {
            if (cco1.IsAttemptingAGrab == true &&
                    cco1.IsInThrowRangeAndFacing(cco2) == true)
            {
                WorldCharacter.TryToCoupleTheseForAGrabMove(character1, character2);
            }
        }

        #endregion

        #region POSITION MANAGEMENT

        /// <summary>
        /// Order matters: each character is first kept inside the background, and only then pushed
        /// out of other characters' personal space.
        /// </summary>
        private static void RestrictAllCharactersToBackgroundAndPersonalSpaces()
        {
            RestrictAllCharactersToBackground_V2();


            RestrictAllCharactersToPersonalSpaces();
        }

        /// <summary>
        /// Characters flagged IsGoodie are also held inside the camera frustum, so they cannot
        /// leave the visible screen. Every character is then restricted to the background.
        /// </summary>
        private static void RestrictAllCharactersToBackground_V2()
        {
            BackgroundStageCamera cam = World.Background.Camera;
            World.BG.GetCamera();

            foreach (WorldItem item in World.worldItemsList)
            {
                WorldCharacter character = item as WorldCharacter;
                if (character != null)
                {
                    //-------------------------------------------
                    if (character.IsGoodie == true)
                    {
                        character.RestrictToFrustum(cam);
                    }
                    //-------------------------------------------

                    character.RestrictToBackground();
                }
            }

        }


        /// <summary>
        /// Every unordered pair is visited once, and PersonalAreaPushAway gets both characters to
        /// push them apart.
        /// </summary>
        private static void RestrictAllCharactersToPersonalSpaces()
        {
            for (LinkedListNode<WorldItem> worldItemNode1 = World.worldItemsList.First; worldItemNode1 != null; worldItemNode1 = worldItemNode1.Next)
            {
                for (LinkedListNode<WorldItem> worldItemNode2 = worldItemNode1.Next; worldItemNode2 != null; worldItemNode2 = worldItemNode2.Next)
                {
                    World.RestrictCharactersPairToBackgroundAndPersonalSpaces(worldItemNode1.Value, worldItemNode2.Value);
                }
            }

        }


        /// <summary>
        /// Null items, non-character items and characters without a collision object are skipped.
        /// </summary>
        private static void RestrictCharactersPairToBackgroundAndPersonalSpaces(WorldItem item1, WorldItem item2)
        {
            if (item1 == null || item2 == null)
            {
                return;
            }

            WorldCharacter character1 = item1 as WorldCharacter;
            WorldCharacter character2 = item2 as WorldCharacter;

            if (character1 != null && character2 != null)
            {
                CharacterCollisionObject cco1 = character1.GetCharacterCollisionObject();
                CharacterCollisionObject cco2 = character2.GetCharacterCollisionObject();

                if (cco1 != null && cco2 != null)
                {
                    CollisionObject.PersonalAreaPushAway(character1, cco1, character2, cco2);
                }
                
            }


        }

        #endregion

        #region SENDING RENDERING INFORMATION
        public static void DrawBackground()
        {
            World.Background.Draw();
        }


        /// <summary>
        /// Draws characters in list order and then sets the renderer back to the no-transparency
        /// state, so whatever is drawn next starts from opaque settings.
        /// </summary>
        public static void IterateCharactersAndSendToRenderer_HACKVersion()
        {
            foreach (WorldItem item in World.worldItemsList)
            {
                WorldCharacter character = item as WorldCharacter;
                if (character != null)
                {
                    character.HACK_DRAW();
                }
            }


            Renderer.SetRenderStatesFor_NoTransparency();
        }
        /// <summary>
        /// The light's view-projection comes from the camera, and the light direction from the
        /// renderer. Start and End must bracket all shadow drawing: characters first, then pickups.
        /// </summary>
        public static void IterateCharactersAndDrawShadowMap()
        {
            Matrix viewProjectionMatrix = World.BG.GetViewProjectionMatrixForLightMapGeneration();
            Vector3 lightDirection = Renderer.GetSceneLightDirection();
            

            Renderer.StartShadowMapRendering(viewProjectionMatrix, lightDirection);
            foreach (WorldItem item in World.worldItemsList)
            {
                WorldCharacter character = item as WorldCharacter;
                if (character != null)
                {
                    character.DrawIntoShadowMap();
                }
            }

            World.Pickups.DrawIntoShadowMap();
            Renderer.EndShadowMapRendering();
        }

        public static void DrawPickupItems()
        {
            World.Pickups.Draw();
        }

        #endregion

        #region OUTPUT
        /// <summary>
        /// Returns the zero vector when the player is absent, which callers cannot tell apart from
        /// a player standing at the origin.
        /// </summary>
        public static Vector3 GetHumanPlayerPosition(PlayerNumber playerNumber)
        {
            Vector3 pos = new Vector3();
            WorldCharacter player = World.GetHumanPlayerWorldItem(playerNumber);
            if (player != null)
            {
                pos = player.GetPosition();
            }

            return pos;
        }


        /// <summary>
        /// The return value says whether the player exists; dir is 0 when it does not.
        /// </summary>
        public static bool GetHumanPlayerDirection(PlayerNumber playerNumber, out float dir)
        {
            WorldCharacter player = World.GetHumanPlayerWorldItem(playerNumber);
            if (player != null)
            {
                dir = player.GetDirection();
                return true;
            }

            dir = 0f;
            return false;
        }

        /// <summary>
        /// Succeeds only when both the player and its controller exist; otherwise cc is null and
        /// the result is false.
        /// </summary>
        public static bool GetHumanPlayerCharacterController(PlayerNumber playerNumber, out CharacterController cc)
        {
            WorldCharacter player = World.GetHumanPlayerWorldItem(playerNumber);
            if (player != null && player.characterController != null)
            {
                cc = player.characterController;
                return true;
            }

            cc = null;
            return false;
        }

        /// <summary>
        /// Same as above, for any world ID.
        /// </summary>
        public static bool GetWorldCharacterController(CharacterWorldIDs id, out CharacterController cc)
        {
            WorldCharacter player = GetWorldItem(id) as WorldCharacter;
            if (player != null && player.characterController != null)
            {
                cc = player.characterController;
                return true;
            }

            cc = null;
            return false;
        }

        /// <summary>
        /// Null for unknown IDs and for items that are not characters.
        /// </summary>
        public static WorldCharacter GetWorldCharacter(CharacterWorldIDs id)
        {
            WorldCharacter player = GetWorldItem(id) as WorldCharacter;
            return player;
        }

        /// <summary>
        /// Returns the player's position, but with Y forced to 0 while the character is dropping in
        /// from the sky for a new life. The camera height code reads Y from here, so it ignores
        /// that fall. An absent player gives the zero vector.
        /// </summary>
        public static Vector3 GetHumanPlayerPosition_Reports_Yas0_forDropDown(PlayerNumber playerNumber)
        {
            Vector3 pos = new Vector3();
            WorldCharacter player = World.GetHumanPlayerWorldItem(playerNumber);
            if (player != null)
            {
                pos = player.GetPosition();
                if (player.characterController.IsDroppingDownFromSkyNewLife == true)
                {
                    pos.Y = 0f;
                }
            }

            return pos;
        }

        public static Vector3 GetWorldCharacterPosition(CharacterWorldIDs id)
        {
            // Zero vector when the ID is unknown.
            return GetWorldCharacterPosition((int)id);                        
        }


        public static Vector3 GetWorldCharacterPosition(int referenceNum)
        {
            Vector3 pos = new Vector3();
            WorldCharacter player = GetWorldItem(referenceNum) as WorldCharacter;
            if (player != null)
            {
                pos = player.GetPosition();
            }

            return pos;
        }

        /// <summary>
        /// Falls back to CharacterNames.Leroy when the reference is not a registered character.
        /// </summary>
        public static CharacterNames GetWorldCharacterName(int referenceNum)
        {
            WorldCharacter player = GetWorldItem(referenceNum) as WorldCharacter;
            if (player != null)
            {
                return player.CharactersName;
            }

            return CharacterNames.Leroy;
        }

        /// <summary>
        /// Falls back to a single space when the reference is not a registered character.
        /// </summary>
        public static string GetWorldCharacterNameString(int referenceNum)
        {
            WorldCharacter player = GetWorldItem(referenceNum) as WorldCharacter;
            if (player != null)
            {
                return CharacterIDHelpers.GetNameStringFrom(player.CharactersName);
            }

            return " ";
        }

        /// <summary>
        /// False when the player is absent; otherwise true while the character is not dead.
        /// </summary>
        public static bool IsPlayerAliveAndPlaying(PlayerNumber playerNumber)
        {
            WorldCharacter player = World.GetHumanPlayerWorldItem(playerNumber);
            if (player == null)
            {
                return false;
            }

            return (player.Energy_IsDead() == false);
        }

        #endregion

        #region INITIALISATION AND LOADING

        public static void InitialiseForContentLoading(ContentManager content)
        {
            // The content manager is passed to the background so it can load level assets later.
            World.Background.InitialiseForContentLoading(content);
        }


        #endregion

        #region TEMP DEBUG DEAL WITH LATER

        /// <summary>
        /// Increments before testing, so starting from 0 the returns run 2, 3, 1, 2, 3, 1. Counter
        /// 1 gives 2, 2 gives 3, and 3 wraps to 0 and gives 1. The result is used as a Z depth.
        /// </summary>
        public static float Debug_AddCharacter_CycleCharacterPlacementYValue()
        {
            debug_CycleCharacterPlacementYValue++;
            if (debug_CycleCharacterPlacementYValue > 2)
            {
                World.debug_CycleCharacterPlacementYValue = 0;
            }

            if (World.debug_CycleCharacterPlacementYValue == 0)
            {
                return 1f;
            }
            if (World.debug_CycleCharacterPlacementYValue == 1)
            {
                return 2f;
            }
            return 3f;
        }

        /// <summary>
        /// Two names delegate to their own spawners, which place a pair of characters. Every other
        /// name is placed at the camera centre, moved by screenRelativeXPosition along X, with a
        /// depth taken from the three-step cycle and a freshly allocated ID.
        /// </summary>
        private static void Debug_AddCharacter(CharacterNames char_name, float screenRelativeXPosition)
        {
            if (char_name == CharacterNames.RobotTinyRunner)
            {
                World.Debug_AddAnotherCharacter_RobotMicro();
                return;
            }
            if (char_name == CharacterNames.FireAndIce_Fire)
            {
                Debug_AddAnotherCharacter_FireAndIce();
                return;
            }



            Vector3 pos = World.BG.GetCentrePointInCameraView();
            pos.X += screenRelativeXPosition;
            pos.Z = Debug_AddCharacter_CycleCharacterPlacementYValue();



            if (char_name == CharacterNames.RobotLev1)
            {
                World.AddAICharacterToWorld(char_name, World.GetNextFreeCharacterWorldID(), pos, 0f, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet);
            }
            else
            {
                World.AddAICharacterToWorld(char_name, World.GetNextFreeCharacterWorldID(), pos, PickupItemType.NotSet);
            }
        }

        /// <summary>
        /// Adds three Leroy variants at the player-one start point, all at the same spot. They
        /// carry a gold bar, a death pill and a power pill, and the first gets a dialogue special
        /// property.
        /// </summary>
        private static void Debug_AddAnotherCharacter_1()
        {
            Vector3 pos = new Vector3(EddsXNAPatternsV2.GenerateRandom.Float(5f, 10f), 0f, EddsXNAPatternsV2.GenerateRandom.Float(0.5f, 3f));

            pos = World.BG.GetPlaceToStartPlayer(PlayerSide.PlayerOneSide);

            World.AddAICharacterToWorld(CharacterNames.Leroy, World.GetNextFreeCharacterWorldID(), pos, 0f, 
                                            PickupItemType.GoldBar, WorldCharacterSpecialProperty.LeroyTalk_L1_Dialog1);
            World.AddAICharacterToWorld(CharacterNames.Leroy_Kick, World.GetNextFreeCharacterWorldID(), pos, PickupItemType.DeathPill);
            World.AddAICharacterToWorld(CharacterNames.Leroy_JumpJick, World.GetNextFreeCharacterWorldID(), pos, PickupItemType.PowerPill);

        }

        /// <summary>
        /// Adds one RobotLev1 at the player-one start point.
        /// </summary>
        private static void Debug_AddAnotherCharacter_2()
        {
            Vector3 pos = new Vector3(EddsXNAPatternsV2.GenerateRandom.Float(5f, 10f), 0f, EddsXNAPatternsV2.GenerateRandom.Float(0.5f, 3f));

            pos = World.BG.GetPlaceToStartPlayer(PlayerSide.PlayerOneSide);

            World.AddAICharacterToWorld(CharacterNames.RobotLev1, World.GetNextFreeCharacterWorldID(), pos, PickupItemType.NotSet);
        }

        /// <summary>
        /// Adds one Woman_Yelena at the player-one start point.
        /// </summary>
        private static void Debug_AddAnotherCharacter_Woman()
        {
            Vector3 pos = new Vector3(EddsXNAPatternsV2.GenerateRandom.Float(5f, 10f), 0f, EddsXNAPatternsV2.GenerateRandom.Float(0.5f, 3f));

            pos = World.BG.GetPlaceToStartPlayer(PlayerSide.PlayerOneSide);

            World.AddAICharacterToWorld(CharacterNames.Woman_Yelena, World.GetNextFreeCharacterWorldID(), pos, PickupItemType.NotSet);
        }
        /// <summary>
        /// The next three spawners each add one character of the named type at the player-one start
        /// point.
        /// </summary>
        private static void Debug_AddAnotherCharacter_Barger()
        {
            Vector3 pos = World.BG.GetPlaceToStartPlayer(PlayerSide.PlayerOneSide);
            World.AddAICharacterToWorld(CharacterNames.Barger, World.GetNextFreeCharacterWorldID(), pos, PickupItemType.NotSet);
        }

        private static void Debug_AddAnotherCharacter_ScareD()
        {
            Vector3 pos = World.BG.GetPlaceToStartPlayer(PlayerSide.PlayerOneSide);
            World.AddAICharacterToWorld(CharacterNames.ScareD, World.GetNextFreeCharacterWorldID(), pos, PickupItemType.NotSet);
        }

        private static void Debug_AddAnotherCharacter_Thrower()
        {
            Vector3 pos = World.BG.GetPlaceToStartPlayer(PlayerSide.PlayerOneSide);
            World.AddAICharacterToWorld(CharacterNames.Thrower, World.GetNextFreeCharacterWorldID(), pos, PickupItemType.NotSet);
        }

        private static void Debug_AddAnotherCharacter_Blocker()
        {
            Vector3 pos = World.BG.GetPlaceToStartPlayer(PlayerSide.PlayerOneSide);
            World.AddAICharacterToWorld(CharacterNames.Blocker, World.GetNextFreeCharacterWorldID(), pos, PickupItemType.NotSet);
        }

        
        /// <summary>
        /// Uses fixed world IDs, so calling it again swaps the payloads of the existing nodes
        /// instead of adding a second pair. Fire starts 3 metres before the start point and Ice 11
        /// metres past Fire. For example, a start X of 10 puts Fire at 7 and Ice at 18.
        /// </summary>
        private static void Debug_AddAnotherCharacter_FireAndIce()
        {
            Vector3 pos = World.BG.GetPlaceToStartPlayer(PlayerSide.PlayerOneSide);
            Vector3 pos2 = pos;
            pos.X -= 3f;
            pos2.X = pos.X + 11f;


            World.AddAICharacterToWorld(CharacterNames.FireAndIce_Fire, CharacterWorldIDs.FireAndIce_Fire, pos, PickupItemType.NotSet);
            World.AddAICharacterToWorld(CharacterNames.FireAndIce_Ice, CharacterWorldIDs.FireAndIce_Ice, pos2, PickupItemType.NotSet);
        }

        /// <summary>
        /// Places the character 6 metres ahead of the player-one start point; the following
        /// spawners use the same offset.
        /// </summary>
        private static void Debug_AddAnotherCharacter_Zombie()
        {
            Vector3 pos = World.BG.GetPlaceToStartPlayer(PlayerSide.PlayerOneSide);
            pos.X += 6f;


            World.AddAICharacterToWorld(CharacterNames.Zombie, World.GetNextFreeCharacterWorldID(), pos, PickupItemType.NotSet);
        }


        /// <summary>
        /// Generic version of the 6-metre spawner, for any name.
        /// </summary>
        private static void Debug_AddAnotherCharacter(CharacterNames name)
        {
            Vector3 pos = World.BG.GetPlaceToStartPlayer(PlayerSide.PlayerOneSide);
            pos.X += 6f;
            World.AddAICharacterToWorld(name, World.GetNextFreeCharacterWorldID(), pos, PickupItemType.NotSet);
        }


        private static void Debug_AddAnotherCharacter_Leroy()
        {
            Vector3 pos = World.BG.GetPlaceToStartPlayer(PlayerSide.PlayerOneSide);
            pos.X += 6f;
            World.AddAICharacterToWorld(CharacterNames.Leroy, World.GetNextFreeCharacterWorldID(), pos, PickupItemType.NotSet);
        }

        /// <summary>
        /// Places two tiny runners 5 metres either side of the camera centre with opposite
        /// headings. For example, a centre of 20 gives one at 15 facing PiOver2 and one at 25
        /// facing 3*PiOver2.
        /// </summary>
        private static void Debug_AddAnotherCharacter_RobotMicro()
        {
            Vector3 pos = World.BG.GetCentrePointInCameraView();
            float edge = 5f;
            pos.X -= edge;
            World.AddAICharacterToWorld(CharacterNames.RobotTinyRunner, World.GetNextFreeCharacterWorldID(), pos, MathHelper.PiOver2, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet);
            pos.X += edge * 2f;
            World.AddAICharacterToWorld(CharacterNames.RobotTinyRunner, World.GetNextFreeCharacterWorldID(), pos, MathHelper.TwoPi - MathHelper.PiOver2, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet);
        }
        private static void Debug_AddAnotherCharacter_RobotMini()
        {
            Vector3 pos = World.BG.GetPlaceToStartPlayer(PlayerSide.PlayerOneSide);
            pos.X += 6f;
            World.AddAICharacterToWorld(CharacterNames.RobotSmallExploder, World.GetNextFreeCharacterWorldID(), pos, PickupItemType.NotSet);
        }

        private static void Debug_AddAnotherCharacter_RobotMayor()
        {
            Vector3 pos = World.BG.GetPlaceToStartPlayer(PlayerSide.PlayerOneSide);
            pos.X += 6f;
            World.AddAICharacterToWorld(CharacterNames.RobotMayor, World.GetNextFreeCharacterWorldID(), pos, PickupItemType.NotSet);
        }

        private static void Debug_AddAnotherCharacter_RobotLevel1()
        {
            Vector3 pos = World.BG.GetPlaceToStartPlayer(PlayerSide.PlayerOneSide);
            pos.X += 6f;
            World.AddAICharacterToWorld(CharacterNames.RobotLev1, World.GetNextFreeCharacterWorldID(), pos, PickupItemType.NotSet);
        }



        public static void DrawDebugShapesTest()
        {
            Vector3 cameraCentre = World.BG.GetCentrePointInCameraView();

            for (int i = 0; i < 150; i++)
            {
                Color color = Color.LightBlue;
                if (i % 5 == 0)
                {
                    color = Color.Green;
                }
                if (i % 10 == 0)
                {
                    color = Color.Red;
                }



                if (i % 10 == 0)
                {
                    int numRepeats = i / 10;
                    for (int r = 0; r < numRepeats; r ++)
                    {
                    }

                }
            }
        }
        #endregion


        #region UI SOUND SETTINGS
        
        /// <summary>
        /// Setters store these values as given, with no clamping; the defaults are full volume with
        /// rumble enabled.
        /// </summary>
        private static float UserSettings_MusicVolume = 1.0f;
        private static float UserSettings_SFXVolume = 1.0f;
        private static bool UserSettings_CanRumble = true;



        public static void UI_SetMusicVolume(float volumeLevel_0_1)
        {
            UserSettings_MusicVolume = volumeLevel_0_1;
        }
        public static void UI_SetSFXVolume(float volumeLevel_0_1)
        {
            UserSettings_SFXVolume = volumeLevel_0_1;
        }

        public static void UI_SetCanRumble(bool canRumble)
        {
            UserSettings_CanRumble = canRumble;
        }


        public static float UI_GetMusicVolume()
        {
            return UserSettings_MusicVolume;
        }
        public static float UI_GetSFXVolume()
        {
            return UserSettings_SFXVolume;
        }

        public static bool UI_GetCanRumble()
        {
            return UserSettings_CanRumble;
        }


        #endregion



        /// <summary>
        /// Uses PlayerIndex.One as the pauser.
        /// </summary>
        public static void SetPauseState(PauseState state)
        {
            SetPauseState(state, PlayerIndex.One);
        }

        /// <summary>
        /// Character pausing and whole-game pausing are independent flags. Only the cases that
        /// pause the whole game record the pauser, and every case that unpauses the whole game
        /// resets it to One. Character-only cases leave it unchanged, and unknown states change
        /// nothing.
        /// </summary>
        public static void SetPauseState(PauseState state, PlayerIndex pauser)
        {
            switch (state)
            {
                case PauseState.Pause_Characters:
                    pausedCharacterUpdate = true;
                    break;
                case PauseState.Pause_WholeGame:
                    pausedWholeGame = true;
                    pauserOfGame = pauser;
                    break;
                case PauseState.UnPause_Characters:
                    pausedCharacterUpdate = false;
                    break;
                case PauseState.UnPause_WholeGame:
                    pausedWholeGame = false;
                    pauserOfGame = PlayerIndex.One;
                    break;
                case PauseState.Pause_Characters_and_WholeGame:
                    pausedCharacterUpdate = true;
                    pausedWholeGame = true;
                    pauserOfGame = pauser;
                    break;
                case PauseState.UnPause_Characters_and_WholeGame:
                    pausedCharacterUpdate = false;
                    pausedWholeGame = false;
                    pauserOfGame = PlayerIndex.One;
                    break;
                default: break;
            }
        }


        /// <summary>
        /// Flips only the character flag; the pauser is left as it was.
        /// </summary>
        public static void ToggleCharacterPauseState()
        {
            pausedCharacterUpdate = !pausedCharacterUpdate;
        }

        /// <summary>
        /// The pauser is set to One on both pausing and unpausing.
        /// </summary>
        public static void ToggleWholeGamePauseState()
        {
            pausedWholeGame = !pausedWholeGame;
            pauserOfGame = PlayerIndex.One;
        }

        /// <summary>
        /// Resets per-level state in this order: ID counter back to 50, per-level event state, move
        /// numbering, and pickups, which are all returned to their dispenser. It then zeroes the
        /// frame counter. Game-wide flags such as loot and bystander hits are not touched here.
        /// </summary>
        private static void ResetForLevelStart()
        {
            World.ResetWorldIDAllocatorForNewLevel();
            World.LevelEvents.ResetForLevelStart();
            MiscHelpers.ResetIndividualMoveNumberForLevelStart();
            World.Pickups.ClearAll();

            level_FrameCounterHack = 0;
        }


        public static void Debug_ReStartNewGame(int levNumber)
        {
            Debug_ReStartNewGame(levNumber, PlayerIndex.One);
        }

        /// <summary>
        /// The level is clamped to 1 through 4, so 0 becomes 1 and 7 becomes 4. Both pauses are
        /// lifted before the characters are cleared. A full LevelEvents reset follows, wiping
        /// game-wide story flags. GamePlayers starts a new game on the given pad before the level
        /// is initialised.
        /// </summary>
        public static void Debug_ReStartNewGame(int levNumber, PlayerIndex players_joy_index)
        {
            if (levNumber < 1)
            {
                levNumber = 1;
            }
            if (levNumber > 4)
            {
                levNumber = 4;
            }


            World.SetPauseState(PauseState.UnPause_Characters_and_WholeGame);
            ClearAllForNewLevel();

            HUDManager.ResetForNewLevel();

            World.LevelEvents.ResetForNewGame();

            GamePlayers.StartNewGame(players_joy_index);

            World.InitialiseLevel(levNumber);

        }

        /// <summary>
        /// Same sequence as a new game, except only the per-level event state is reset, so loot and
        /// bystander flags carry over, and GamePlayers advances instead of restarting.
        /// </summary>
        public static void Debug_StartNextLevel(int levNumber)
        {
            if (levNumber < 1)
            {
                levNumber = 1;
            }
            if (levNumber > 4)
            {
                levNumber = 4;
            }

            World.SetPauseState(PauseState.UnPause_Characters_and_WholeGame);
            ClearAllForNewLevel();

            HUDManager.ResetForNewLevel();

            World.LevelEvents.ResetForLevelStart();

            GamePlayers.StartNextLevel();

            World.InitialiseLevel(levNumber);
        }

        /// <summary>
        /// Removes and recycles every character, together with its AI player, saving Next before
        /// each removal so the walk survives it. Items that are not characters stay in the list.
        /// </summary>
        private static void ClearAllForNewLevel()
        {

            LinkedListNode<WorldItem> worldItemNode1 = World.worldItemsList.First;
            LinkedListNode<WorldItem> nextNode;

            while (worldItemNode1 != null)
            {
                nextNode = worldItemNode1.Next;
                WorldCharacter character = worldItemNode1.Value as WorldCharacter;

                if (character != null)
                {
                    //-- remove all world character for new level --
                    World.RemoveWorldCharacter(character);
                }

                worldItemNode1 = nextNode;

            }
        }


        /// <summary>
        /// Levels 1 through 4 each map to one background; any other number loads nothing.
        /// </summary>
        public static void LoadAssetsForLevel(int levNumber)
        {
            if (levNumber == 1)
            {
                World.Background.LoadBackground(BackgroundName.DaSlumz);
            }
            else if (levNumber == 2)
            {
                World.Background.LoadBackground(BackgroundName.Cemetery);
            }
            else if (levNumber == 3)
            {
                World.Background.LoadBackground(BackgroundName.Laboratory);
            }
            else if (levNumber == 4)
            {
                World.Background.LoadBackground(BackgroundName.Mansion);
            }
        }

        /// <summary>
        /// Loads the background first, then resets per-level state and initialises the loaded
        /// background, then replaces the level-state object. Calling it does not remove characters;
        /// the restart methods clear them beforehand.
        /// </summary>
        public static void InitialiseLevel(int levNumber)
        {
            LoadAssetsForLevel(levNumber);
            ResetForLevelStart();

            World.Background.InitialiseCurrentBackgroundForLevelStart();
            gameLevelState = GetNewLevelStates(levNumber);

        }

        /// <summary>
        /// Numbers outside 1 through 4 get a DummyLevelStates.
        /// </summary>
        public static GameLevelStates GetNewLevelStates(int levNumber)
        {
            if (levNumber == 1)
            {
                return new SlumzLevelStates();
            }
            if (levNumber == 2)
            {
                return new CemeteryLevelStates();
            }
            if (levNumber == 3)
            {
                return new LaboratoryLevelStates();
            }
            if (levNumber == 4)
            {
                return new MansionLevelStates();
            }
            return new DummyLevelStates();
        }


        /// <summary>
        /// One frame of the world, in order. Level scripting runs first, so chained spawns enter
        /// before AI and controllers act. Positions are clamped before animation and collision are
        /// updated. Hits are processed after that update. Marked characters are removed before grab
        /// pairing, so they cannot be grabbed. The camera moves last, from the final player
        /// positions.
        /// </summary>
        public static void UpdateWorld()
        {
            Renderer.UpdatePickupItemFlash();
            World.LevelEvents.UpdateGameLevel();

            World.GetInputForCharacters();
            AIWorld.UpdateOverbrain();
            World.UpdateCharacterController();


            World.RestrictAllCharactersToBackgroundAndPersonalSpaces();
            World.UpdateCharacter_AnimationAndCollision();

            World.ProcessHitCollisionsAndCharacterState();

            World.RemoveDeadBodies();

            World.ProcessThrowRequest();
            World.BG.UpdateCameraAndPlayArea();
            
            level_FrameCounterHack++;
        }



        /// <summary>
        /// Initialises every level in turn, which loads each background once. It leaves level 4's
        /// background and a Mansion level-state object current, and the ID counter at 50.
        /// </summary>
        public static void PrimeBackgroundModelAssets()
        {
            World.InitialiseLevel(1);
            World.InitialiseLevel(2);
            World.InitialiseLevel(3);
            World.InitialiseLevel(4);
        }

        /// <summary>
        /// Loads every model set. Part1 and Part2 below together load the same seven sets split
        /// into two calls.
        /// </summary>
        public static void PrimeCharacterModelAssets()
        {
            AnimationModelManager.Load_TestDummy();
            AnimationModelManager.Load_Robot();
            AnimationModelManager.Load_RobotMayor();
            AnimationModelManager.Load_LeroyWaistcoat();
            AnimationModelManager.Load_Woman();
            AnimationModelManager.Load_BargerAndScareD();
            AnimationModelManager.Load_ThrowerAndBlocker();
        }

        public static void PrimeCharacterModelAssets_Part1()
        {
            AnimationModelManager.Load_TestDummy();
            AnimationModelManager.Load_Robot();
            AnimationModelManager.Load_LeroyWaistcoat();
            AnimationModelManager.Load_Woman();
        }

        public static void PrimeCharacterModelAssets_Part2()
        {
            AnimationModelManager.Load_BargerAndScareD();
            AnimationModelManager.Load_ThrowerAndBlocker();
            AnimationModelManager.Load_RobotMayor();
        }


        /// <summary>
        /// Loads the main sets only; Thrower/Blocker and RobotMayor are loaded by the per-level
        /// methods further down.
        /// </summary>
        public static void LoadCharacterModelAssets_Main()
        {
            AnimationModelManager.Load_TestDummy();
            AnimationModelManager.Load_LeroyWaistcoat();
            AnimationModelManager.Load_Woman();
            AnimationModelManager.Load_BargerAndScareD();
            AnimationModelManager.Load_Robot();
        }


        /// <summary>
        /// Creates pooled characters at the origin, each with a newly allocated world ID. That is
        /// 34 in all, since Geoffrey is listed twice and so four of that type are created. Each one
        /// also uses an AI slot and a level-event index.
        /// </summary>
        public static void PrimeCharactersLoadedIn_Main()
        {
            World.PrimeCharacters(CharacterNames.Ian, 1);
            World.PrimeCharacters(CharacterNames.Zack, 1);
            World.PrimeCharacters(CharacterNames.FireAndIce_Fire, 1);
            World.PrimeCharacters(CharacterNames.FireAndIce_Ice, 1);
            World.PrimeCharacters(CharacterNames.Zombie, 1);

            World.PrimeCharacters(CharacterNames.ScareD, 2);
            World.PrimeCharacters(CharacterNames.Barger, 2);
            World.PrimeCharacters(CharacterNames.Geoffrey, 2);
            World.PrimeCharacters(CharacterNames.Woman_Yolanda, 2);
            World.PrimeCharacters(CharacterNames.Woman_Yelena, 2);
            World.PrimeCharacters(CharacterNames.Geoffrey, 2);

            World.PrimeCharacters(CharacterNames.Leroy, 4);
            World.PrimeCharacters(CharacterNames.Leroy_Kick, 3);
            World.PrimeCharacters(CharacterNames.Leroy_JumpJick, 3);

            World.PrimeCharacters(CharacterNames.RobotLev1, 1);
            World.PrimeCharacters(CharacterNames.RobotSmallExploder, 2);
            World.PrimeCharacters(CharacterNames.RobotTinyRunner, 4);
        }


        /// <summary>
        /// Loads the robot models and creates 7 robots: one RobotLev1, two RobotSmallExploder and
        /// four RobotTinyRunner.
        /// </summary>
        public static void LoadAndPrimeCharacterModelAssets_Lev1()
        {
            AnimationModelManager.Load_Robot();

            World.PrimeCharacters(CharacterNames.RobotLev1, 1);
            World.PrimeCharacters(CharacterNames.RobotSmallExploder, 2);
            World.PrimeCharacters(CharacterNames.RobotTinyRunner, 4);
        }

        /// <summary>
        /// Loads the Thrower and Blocker models and creates two of each.
        /// </summary>
        public static void LoadAndPrimeCharacterModelAssets_Lev2()
        {
            AnimationModelManager.Load_ThrowerAndBlocker();
            World.PrimeCharacters(CharacterNames.Thrower, 2);
            World.PrimeCharacters(CharacterNames.Blocker, 2);
        }


        /// <summary>
        /// Loads the RobotMayor models and creates one.
        /// </summary>
        public static void LoadAndPrimeCharacterModelAssets_Lev3()
        {
            AnimationModelManager.Load_RobotMayor();
            World.PrimeCharacters(CharacterNames.RobotMayor, 1);
        }

        /// <summary>
        /// PrimeWorld sets this to the sum of the free counts reported by each pooled type and the
        /// credit count.
        /// </summary>
        private static int prime_ItemDispenser = 0;

        /// <summary>
        /// Queries each pooled type's dispenser, then creates the main set of characters and at
        /// once removes them all, which returns them for recycling. It finishes with a full
        /// LevelEvents reset. The ID counter is not reset here, so it stays 34 higher until the
        /// next level start.
        /// </summary>
        public static void PrimeWorld()
        {


            prime_ItemDispenser = 0;
            prime_ItemDispenser += CharacterMessage.NumberFreeInDispenser();
            prime_ItemDispenser += CollisionMessage.NumberFreeInDispenser();

            prime_ItemDispenser += BlockExplosionEmitter.NumberFreeInDispenser();
            prime_ItemDispenser += BlockParticle.NumberFreeInDispenser();
            prime_ItemDispenser += PickupItem.NumberFreeInDispenser();
            prime_ItemDispenser += ChainedSpawnRecord.NumberFreeInDispenser();
            prime_ItemDispenser += HUDSpeechBubble.NumberFreeInDispenser();
            prime_ItemDispenser += FireAndIceParticle.NumberFreeInDispenser();
            prime_ItemDispenser += HitFlashParticle.NumberFreeInDispenser();
            prime_ItemDispenser += RobotFlameParticle.NumberFreeInDispenser();
            prime_ItemDispenser += ZombieMudParticle.NumberFreeInDispenser();

            prime_ItemDispenser += GamePlayers.GetNumerOfCredits();


            World.PrimeCharactersLoadedIn_Main();
            World.ClearAllForNewLevel();
            World.LevelEvents.ResetForNewGame();

        }

        /// <summary>
        /// Creates numCharsToPrime of each listed name, in list order, at the origin with new IDs.
        /// </summary>
        private static void PrimeCharacters(CharacterNames[] initCharsNamesList, int numCharsToPrime)
        {
            for (int n = 0; n < initCharsNamesList.Length; n++)
            {
                for (int c = 0; c < numCharsToPrime; c++)
                {
                    World.AddAICharacterToWorld(initCharsNamesList[n], World.GetNextFreeCharacterWorldID(), new Vector3(), 0f, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet);
                }
            }
        }

        /// <summary>
        /// Creates numCharsToPrime of one name at the origin, each with a new ID.
        /// </summary>
        private static void PrimeCharacters(CharacterNames characterToPrime, int numCharsToPrime)
        {
            for (int c = 0; c < numCharsToPrime; c++)
            {
                World.AddAICharacterToWorld(characterToPrime, World.GetNextFreeCharacterWorldID(), new Vector3(), 0f, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet);
            }
        }


        /// <summary>
        /// Same dictionary-plus-list scheme as world items, keyed by IDs from refCounter. Pickups
        /// removed here go back to the PickupItem dispenser.
        /// </summary>
        public static class Pickups
        {
            public static System.Collections.Generic.Dictionary<int, System.Collections.Generic.LinkedListNode<SkinningSample.EnergyAndPickups.PickupItem>> pickupItemsDictionary = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.LinkedListNode<SkinningSample.EnergyAndPickups.PickupItem>>(30);
            public static System.Collections.Generic.LinkedList<SkinningSample.EnergyAndPickups.PickupItem> pickupItemsList = new System.Collections.Generic.LinkedList<PickupItem>();



            /// <summary>
            /// Pre-increment, so the first ID after ClearAll is 1.
            /// </summary>
            public static int GenerateNewPickupReferenceNumber()
            {
                refCounter++;
                return refCounter;
            }


            private static int refCounter;

            /// <summary>
            /// Runs ClearAll on the empty collections, which only sets the counter to 0.
            /// </summary>
            static Pickups()
            {
                Pickups.ClearAll();
            }


            /// <summary>
            /// Every item is returned to its dispenser before both collections are cleared, and the
            /// counter restarts so the next ID is 1.
            /// </summary>
            public static void ClearAll()
            {
                foreach (PickupItem item in Pickups.pickupItemsList)
                {
                    if (item != null)
                    {
                        item.ReturnOurselvesToThe_Dispenser();
                    }
                }
                Pickups.pickupItemsDictionary.Clear();
                Pickups.pickupItemsList.Clear();

                refCounter = 0;
            }



            private static void AddItem(PickupItem item, GameLevelPickupsIDs id)
            {
                AddItem(item, (int)id);
            }

            /// <summary>
            /// A reference number already present is ignored: the new node is dropped and the item
            /// is neither registered nor returned to its dispenser.
            /// </summary>
            private static void AddItem(PickupItem item, int referenceNumber)
            {
                LinkedListNode<PickupItem> newNode = new LinkedListNode<PickupItem>(item);
                if (Pickups.pickupItemsDictionary.ContainsKey(referenceNumber) == false)
                {
                    Pickups.pickupItemsDictionary.Add(referenceNumber, newNode);
                    Pickups.pickupItemsList.AddLast(newNode);
                }
            }



            /// <summary>
            /// Items of type NotSet are not registered and get no ID. Others get the next ID, which
            /// is stored on the item and then used as their key.
            /// </summary>
            private static void AddPickupItem_ToPickupItemsList(PickupItem item)
            {
                //create the ids here
                if (item.pickupType == PickupItemType.NotSet)
                {
                    return;
                }
                int id = Pickups.GenerateNewPickupReferenceNumber();
                item.SetReferenceID(id);
                Pickups.AddItem(item, item.id);
            }

            private static void AddPickupItem_Initialise(Vector3 position, PickupItemType item_type)
            {
                PickupItem pickup = PickupItem.GetInitialisedItemFromDispenser(position, item_type);
                Pickups.AddPickupItem_ToPickupItemsList(pickup);
            }


            /// <summary>
            /// Debug helper: places the pickup at the camera centre with a random depth between
            /// 0.25 and 3.75.
            /// </summary>
            public static void Debug_AddPickupItemInMiddleOfScreen(PickupItemType item_type)
            {
                Vector3 pos = World.BG.GetCentrePointInCameraView();
                pos.Z = EddsXNAPatternsV2.GenerateRandom.Float(0.25f, 3.75f);

                Pickups.AddPickupItem(item_type, pos);
            }

            /// <summary>
            /// Only Chicken, PowerPill, DeathPill, DrunkPill and GoldBar create a pickup. NotSet
            /// and every other type are ignored.
            /// </summary>
            public static void AddPickupItem(PickupItemType item_type, Vector3 position)
            {
                PickupItemType itemType = item_type;
                switch (itemType)
                {
                    case PickupItemType.Chicken:
                        Pickups.AddPickupItem_Initialise(position, itemType);
                        break;
                    case PickupItemType.PowerPill:
                        Pickups.AddPickupItem_Initialise(position, itemType);
                        break;
                    case PickupItemType.DeathPill:
                        Pickups.AddPickupItem_Initialise(position, itemType);
                        break;
                    case PickupItemType.DrunkPill:
                        Pickups.AddPickupItem_Initialise(position, itemType);
                        break;
                    case PickupItemType.GoldBar:
                        Pickups.AddPickupItem_Initialise(position, itemType);
                        break;
                    case PickupItemType.NotSet:
                        //definitley dont do this - coz its just the character is carrying nothing
                        break;
                    default:
                        break;
                }
            }



            private static void DebugHack_CheckExistingReference(int refNum)
            {
                Pickups.pickupItemsDictionary.ContainsKey(refNum);
            }

            public static void RemoveItem(GameLevelPickupsIDs pickup_id)
            {
                RemoveItem((int)pickup_id);
            }

            /// <summary>
            /// An unknown reference is ignored. Otherwise the item goes back to its dispenser, and
            /// the node is removed from both collections.
            /// </summary>
            public static void RemoveItem(int referenceNumber)
            {
                LinkedListNode<PickupItem> pickupNode;
                if (Pickups.pickupItemsDictionary.TryGetValue(referenceNumber, out pickupNode) == true)
                {
                    PickupItem pickup = pickupNode.Value;
                    if (pickup != null)
                    {
                        pickup.ReturnOurselvesToThe_Dispenser();
                    }
                    Pickups.pickupItemsList.Remove(pickupNode);
                    Pickups.pickupItemsDictionary.Remove(referenceNumber);
                }
            }

            /// <summary>
            /// Null is ignored; otherwise removal is by the item's stored ID.
            /// </summary>
            public static void RemoveItem(PickupItem item)
            {
                if (item == null)
                {
                    return;
                }

                RemoveItem(item.id);
            }

            private static PickupItem GetItem(GameLevelPickupsIDs id)
            {
                return GetItem((int)id);
            }
            /// <summary>
            /// Null when the reference is not registered.
            /// </summary>
            private static PickupItem GetItem(int referenceNumber)
            {
                PickupItem item = null;
                LinkedListNode<PickupItem> node;
                if (Pickups.pickupItemsDictionary.TryGetValue(referenceNumber, out node) == true)
                {
                    item = node.Value;
                }
                return item;
            }



            /// <summary>
            /// Stops at the first pickup whose circle contains the point.
            /// </summary>
            public static bool CheckForPickupCollisions(Vector3 point)
            {
                foreach (PickupItem item in Pickups.pickupItemsList)
                {
                    if (item.circle.Intersects(ref point) == true)
                    {
                        return true;
                    }
                }

                return false;
            }
            /// <summary>
            /// Picks the closest intersecting pickup by the distance Intersects reports. The
            /// initial 1000000 acts as an upper bound any real hit beats. For example, hits at 0.4
            /// and then 0.2 select the second; an equal distance keeps the earlier item. Returns
            /// false, with a null item, when nothing intersects.
            /// </summary>
            public static bool CheckForPickupCollisions(Vector3 point, out PickupItem item_to_pickup)
            {
                item_to_pickup = null;

                float dist_out = 0f;

                float distance_MaximumSoFarFromWhereBallIs = 1000000f;
                foreach (PickupItem item in Pickups.pickupItemsList)
                {
                    if (item.circle.Intersects(ref point, ref dist_out) == true)
                    {
                        if (dist_out < distance_MaximumSoFarFromWhereBallIs)
                        {
                            distance_MaximumSoFarFromWhereBallIs = dist_out;
                            item_to_pickup = item;
                        }
                    }
                }


                if (item_to_pickup == null)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Draws pickups in the order they were added.
            /// </summary>
            public static void Draw()
            {

                foreach (PickupItem item in Pickups.pickupItemsList)
                {
                    item.Draw();
                }
            }


            public static void DrawIntoShadowMap()
            {

                foreach (PickupItem item in Pickups.pickupItemsList)
                {
                    item.DrawIntoShadowMap();
                }
            }
        }


        /// <summary>
        /// Level scripting state. It keeps one event record per world ID below 300, a queue of
        /// spawns waiting on a particular character's death, and the IDs that died since the last
        /// clear. It also holds the story flags that choose the ending and the cut-scene
        /// auto-control state.
        /// </summary>
        public static class LevelEvents
        {
            private const int DoNotUseID = -99;

            /// <summary>
            /// Indexed directly by world ID; the records are allocated once and reused through
            /// Clear.
            /// </summary>
            private static GameLevelEvent[] levelEvents;
            /// <summary>
            /// Pooled spawn records waiting for the death named in each record.
            /// </summary>
            private static GFLinkedList<ChainedSpawnRecord> charactersToBeSpawned;
            /// <summary>
            /// IDs reported dead since the death list was last cleared;
            /// ProcessChainedSpawnCharacter matches spawn records against it.
            /// </summary>
            private static EddsXNAPatternsV2.GarbageFree.GFIntegerList newlyDeceasedCharacters;

            private static bool humanPlayerUnderCPUControlForCutScenes;
            private static bool havePickedUpLoot;
            private static bool haveHitBystanders;
            private static HitBystanderOnLevel haveHitBystanderLevels;
            private static bool doNotAllowDeathAndRemoval;
            private static Vector3 autoControlPointPlayer1;
            private static Vector3 autoControlPointPlayer2;
            private static int currentLevel;

            /// <summary>
            /// Clamped to 1 through 4 on both read and write, so setting 7 stores 4, and
            /// incrementing at 4 stays 4.
            /// </summary>
            public static int CurrentLevel
            {
                get
                {
                    ValidateLevelNumber();
                    return World.LevelEvents.currentLevel;
                }
                set
                {
                    World.LevelEvents.currentLevel = value;
                    ValidateLevelNumber();
                }
            }

            /// <summary>
            /// Maps the clamped level number to its background; NotSet is returned only if the
            /// value is still outside 1 through 4.
            /// </summary>
            public static BackgroundName CurrentLevelName
            {
                get
                {
                    ValidateLevelNumber();
                    if (World.LevelEvents.currentLevel == 1)
                    {
                        return BackgroundName.DaSlumz;
                    }
                    if (World.LevelEvents.currentLevel == 2)
                    {
                        return BackgroundName.Cemetery;
                    }
                    if (World.LevelEvents.currentLevel == 3)
                    {
                        return BackgroundName.Laboratory;
                    }
                    if (World.LevelEvents.currentLevel == 4)
                    {
                        return BackgroundName.Mansion;
                    }

                    return BackgroundName.NotSet;
                }
            }

            private static void ValidateLevelNumber()
            {
                if (World.LevelEvents.currentLevel < 1)
                {
                    World.LevelEvents.currentLevel = 1;
                }
                if (World.LevelEvents.currentLevel > 4)
                {
                    World.LevelEvents.currentLevel = 4;
                }
            }

            /// <summary>
            /// Allocates all 300 event records and both pooled lists once, then fully resets.
            /// </summary>
            static LevelEvents()
            {
                World.LevelEvents.levelEvents = new GameLevelEvent[World.MaximumNumberOfCharacters];
                for (int i = 0; i < World.MaximumNumberOfCharacters; i++)
                {
                    World.LevelEvents.levelEvents[i] = new GameLevelEvent();
                }

                World.LevelEvents.charactersToBeSpawned = new EddsXNAPatternsV2.GFLinkedList<ChainedSpawnRecord>(100);
                World.LevelEvents.newlyDeceasedCharacters = new EddsXNAPatternsV2.GarbageFree.GFIntegerList(World.MaximumNumberOfCharacters);

                World.LevelEvents.ClearAll();
            }

            /// <summary>
            /// Full reset for a new game, including loot and bystander flags and the level, which
            /// goes back to 1. Queued spawn records are returned to their dispenser.
            /// </summary>
            private static void ClearAll()
            {
                World.LevelEvents.humanPlayerUnderCPUControlForCutScenes = false;
                World.LevelEvents.havePickedUpLoot = false;
                World.LevelEvents.haveHitBystanders = false;
                World.LevelEvents.haveHitBystanderLevels = HitBystanderOnLevel.NoFlagsSet;
                World.LevelEvents.doNotAllowDeathAndRemoval = false;
                World.LevelEvents.robotBossHasPassedLowEnergyThreshold = false;
                World.LevelEvents.autoControlPointPlayer1 = new Vector3();
                World.LevelEvents.autoControlPointPlayer2 = new Vector3();
                World.LevelEvents.CurrentLevel = 1;
                World.LevelEvents.ClearAllLevelEvents();
                World.LevelEvents.ClearAllCharactersToBeSpawnedList();
                World.LevelEvents.ClearAllRecentDeathsList();
            }

            /// <summary>
            /// Per-level reset: it keeps the loot and bystander flags and the current level, and
            /// clears events, queued spawns and the death list.
            /// </summary>
            private static void ClearJustForNewLevel()
            {
                World.LevelEvents.doNotAllowDeathAndRemoval = false;
                World.LevelEvents.robotBossHasPassedLowEnergyThreshold = false;
                World.LevelEvents.humanPlayerUnderCPUControlForCutScenes = false;

                World.LevelEvents.autoControlPointPlayer1 = new Vector3();
                World.LevelEvents.autoControlPointPlayer2 = new Vector3();

                World.LevelEvents.ClearAllLevelEvents();
                World.LevelEvents.ClearAllCharactersToBeSpawnedList();
                World.LevelEvents.ClearAllRecentDeathsList();
            }

            private static void ClearAllLevelEvents()
            {
                for (int i = 0; i < World.MaximumNumberOfCharacters; i++)
                {
                    World.LevelEvents.levelEvents[i].Clear();
                }
            }

            private static void ClearAllRecentDeathsList()
            {
                World.LevelEvents.newlyDeceasedCharacters.Clear();
            }


            /// <summary>
            /// Saves Next before removing each node, because removal detaches it; each record goes
            /// back to its dispenser.
            /// </summary>
            private static void ClearAllCharactersToBeSpawnedList()
            {
                LinkedListNode<ChainedSpawnRecord> node1 = World.LevelEvents.charactersToBeSpawned.First;
                LinkedListNode<ChainedSpawnRecord> tempNode;
                
                while (node1 != null)
                {
                    tempNode = node1.Next;

                    node1.Value.ReturnToDispenser();
                    World.LevelEvents.charactersToBeSpawned.Remove(node1);
                    node1 = tempNode;
                }
            }

            /// <summary>
            /// Deaths recorded after UpdateGameLevel has run in a frame are matched at the start of
            /// the next UpdateGameLevel and then cleared after the level state updates. Deaths
            /// recorded during the level-state update are cleared in that same call before any
            /// matching. IDs of 300 or more go on the list but have no event record.
            /// </summary>
            public static void RecordEvent_CharacterDied(CharacterWorldIDs character_id)
            {
                World.LevelEvents.newlyDeceasedCharacters.AddItem((int)character_id);

                GameLevelEvent evnt = World.LevelEvents.GetLevelEvent(character_id);
                if (evnt != null)
                {
                    evnt.SetStateCharacterDied();
                }
            }

            /// <summary>
            /// A record is initialised only the first time its ID lives, so a later spawn reusing
            /// the ID keeps the original special property.
            /// </summary>
            public static void RecordEvent_CharacterSpawned(CharacterWorldIDs character_id, GameLevelEventSpecialProperty levelSpecialProperty)
            {
                GameLevelEvent evnt = World.LevelEvents.GetLevelEvent(character_id);
                if (evnt != null)
                {
                    if (evnt.HasAlreadyLived() == false)
                    {
                        evnt.Initialise(true, levelSpecialProperty);
                    }
                }
            }

            /// <summary>
            /// Only GoldBar changes state here, by setting the loot flag; other pickups are
            /// ignored.
            /// </summary>
            public static void RecordEvent_ItemPickedUp(CharacterWorldIDs pickerID, PickupItemType item)
            {
                SkinningSample.GameLevelStatesFlow.GameLevelStates state = World.gameLevelState;
                switch (item)
                {
                    case PickupItemType.Chicken:
                        break;
                    case PickupItemType.GoldBar:
                        World.LevelEvents.EventProcess_PickedUpLoot();
                        break;
                    default:
                        break;
                }
            }



            private static GameLevelEvent GetLevelEvent(CharacterWorldIDs charID)
            {
                return GetLevelEvent((int)charID);
            }

            /// <summary>
            /// Out-of-range indexes, negative or 300 and above, give null, and callers skip them.
            /// </summary>
            private static GameLevelEvent GetLevelEvent(int index)
            {
                if (index < 0 || index >= World.MaximumNumberOfCharacters)
                {
                    return null;
                }

                return World.LevelEvents.levelEvents[index];
            }


            /// <summary>
            /// Builds a pooled record that spawns at a fixed world position.
            /// </summary>
            private static void AddChainedSpawnCharacter(int onDeathOfCharacterID,
                                                            CharacterNames newCharacter,
                                                            int newCharacterID,
                                                            GameLevelEventSpecialProperty levelSpecialProperty,
                                                            Vector3 spawnPos,
                                                            PickupItemType carrying,
                                                            WorldCharacterSpecialProperty characterProperty)
            {
                ChainedSpawnRecord record = ChainedSpawnRecord.GetNewInstance();


                record.Initialise(onDeathOfCharacterID, newCharacter, newCharacterID, levelSpecialProperty, spawnPos, carrying, characterProperty);
                AddChainedSpawnCharacter(record);
            }

            /// <summary>
            /// Builds a pooled record that spawns past a screen edge, given as a side, an offset
            /// and a depth.
            /// </summary>
            private static void AddChainedSpawnCharacter(int onDeathOfCharacterID,
                                                            CharacterNames newCharacter,
                                                            int newCharacterID,
                                                            GameLevelEventSpecialProperty levelSpecialProperty,
                                                            SideSpawnedFrom side, float amount_past_the_edge, float depth_0_1,
                                                            PickupItemType carrying,
                                                            WorldCharacterSpecialProperty characterProperty)
            {
                ChainedSpawnRecord record = ChainedSpawnRecord.GetNewInstance();

                record.Initialise(onDeathOfCharacterID, newCharacter, newCharacterID, levelSpecialProperty,
                                                                side, amount_past_the_edge, depth_0_1, carrying, characterProperty);
                AddChainedSpawnCharacter(record);
            }

            private static void AddChainedSpawnCharacter(ChainedSpawnRecord character)
            {
                if (character != null)
                {
                    World.LevelEvents.charactersToBeSpawned.AddLast(character);
                }
            }
            /// <summary>
            /// For each queued record, checks every newly deceased ID. On a match the character is
            /// spawned, the record goes back to its dispenser and is unqueued, and the loop breaks
            /// so a record spawns at most once. Several records waiting on the same death all spawn
            /// in one call.
            /// </summary>
            private static void ProcessChainedSpawnCharacter()
            {
                LinkedListNode<ChainedSpawnRecord> charNode = World.LevelEvents.charactersToBeSpawned.First;
                while (charNode != null)
                {
                    // The death list is not changed inside this loop, so this only ends the walk
                    // early when there are no deaths at all.
                    if (World.LevelEvents.newlyDeceasedCharacters.Count == 0)
                    {
                        //-- all possible newly deceased characters have been processed --
                        return;
                    }

                    // Next is read before the current node may be removed.
                    LinkedListNode<ChainedSpawnRecord> temp = charNode.Next;
                    if (charNode.Value != null)
                    {
                        for (int i = 0; i < World.LevelEvents.newlyDeceasedCharacters.Count; i++)
                        {
                            if (charNode.Value.spawnOnDeathOfReferenceID == World.LevelEvents.newlyDeceasedCharacters[i])
                            {
                                World.LevelEvents.AddCharacterToWorld(charNode.Value);
                                charNode.Value.ReturnToDispenser();
                                World.LevelEvents.charactersToBeSpawned.Remove(charNode);
                                break;
                            }
                        }
                    }
                    charNode = temp;
                }
            }

            public static bool HaveAllDied()
            {
                return World.LevelEvents.HaveAllDiedExceptThese(GameLevelEventSpecialProperty.NoFlagsSet);
            }

            public static bool HaveAllDiedExceptTheBystanders()
            {
                return World.LevelEvents.HaveAllDiedExceptThese(GameLevelEventSpecialProperty.IsBystander);
            }


            /// <summary>
            /// Returns false as soon as an active, alive record has none of the given flag bits.
            /// Records sharing any bit with specialProperty are ignored. With IsBystander, for
            /// example, a living bystander does not stop the result being true.
            /// </summary>
            public static bool HaveAllDiedExceptThese(GameLevelEventSpecialProperty specialProperty)
            {
                for (int i = 0; i < World.MaximumNumberOfCharacters; i++)
                {
                    if (World.LevelEvents.levelEvents[i].IsActiveAndAlive == true &&
                                (World.LevelEvents.levelEvents[i].SpecialPropertyFlags & specialProperty) == 0)
                    {
                        return false;
                    }
                }

                return true;
            }

            public static void ResetForLevelStart()
            {
                World.LevelEvents.ClearJustForNewLevel();
            }

            public static void ResetForNewGame()
            {
                World.LevelEvents.ClearAll();
            }


            public static void CurrentLevel_Increment()
            {
                World.LevelEvents.CurrentLevel++;
            }

            /// <summary>
            /// This and CurrentLevel_IsAtLast both report true once the clamped level reaches 4.
            /// </summary>
            public static bool CurrentLevel_IsLastLevel()
            {
                return World.LevelEvents.CurrentLevel >= 4;
            }
            public static bool CurrentLevel_IsAtLast()
            {
                return World.LevelEvents.CurrentLevel >= 4;
            }


            public static bool HumanPlayerUnderCPUControlForCutScenes
            {
                get { return World.LevelEvents.humanPlayerUnderCPUControlForCutScenes; }
            }
            public static bool HavePickedUpLoot
            {
                get { return World.LevelEvents.havePickedUpLoot; }
            }
            public static bool HaveHitBystanders
            {
                get { return World.LevelEvents.haveHitBystanders; }
            }

            /// <summary>
            /// Bystander hits take priority: Evil if any bystander was hit, Sleazy if loot was
            /// picked up without bystander hits, otherwise Good.
            /// </summary>
            public static GameLevelEventEndingType EndingStoryType
            {
                get
                {
                    if (World.LevelEvents.haveHitBystanders == true)
                    {
                        return GameLevelEventEndingType.Evil;
                    }
                    if (World.LevelEvents.havePickedUpLoot == true)
                    {
                        return GameLevelEventEndingType.Sleazy;
                    }
                    return GameLevelEventEndingType.Good;
                }
            }

            public static bool DoNotAllowDeathAndRemoval
            {
                get { return World.LevelEvents.doNotAllowDeathAndRemoval; }
            }

            public static Vector3 AutoControlPointPlayer1
            {
                get { return World.LevelEvents.autoControlPointPlayer1; }
            }
            public static Vector3 AutoControlPointPlayer2
            {
                get { return World.LevelEvents.autoControlPointPlayer2; }
            }


            /// <summary>
            /// Auto-control is cleared before each level-state update, so it stays true only while
            /// something sets it again every frame. Chained spawns are processed next.
            /// </summary>
            internal static void Update_PreGameLevelStatesUpdate()
            {
                World.LevelEvents.humanPlayerUnderCPUControlForCutScenes = false; //set in playerstatesdead

                World.LevelEvents.ProcessChainedSpawnCharacter();
            }

            internal static void Update_PostGameLevelStatesUpdate()
            {
                World.LevelEvents.ClearAllRecentDeathsList();
            }

            /// <summary>
            /// A record with a fixed position spawns there with heading 0; otherwise it spawns past
            /// the recorded screen edge.
            /// </summary>
            private static void AddCharacterToWorld(ChainedSpawnRecord new_charcater)
            {
                if (new_charcater.useSpawnPositionInsteadOfScreenRelativePosition == true)
                {
                    LevelEvents.AddCharacterToWorld(new_charcater.newCharacterName, (CharacterWorldIDs)new_charcater.newCharacterReferenceID, new_charcater.levelEventSpecialProperty,
                                                    new_charcater.itemCarrying, new_charcater.characterSpecialProperty,
                                                    new_charcater.spawnPosition, 0f);
                }
                else
                {
                    LevelEvents.AddCharacterToWorld(new_charcater.newCharacterName, (CharacterWorldIDs)new_charcater.newCharacterReferenceID, new_charcater.levelEventSpecialProperty,
                                                    new_charcater.itemCarrying, new_charcater.characterSpecialProperty,
                                                    new_charcater.appearsFromThisSide, new_charcater.amount_left_or_right, new_charcater.playarea_depth_0_1);
                }
            }

            /// <summary>
            /// An AutoGenerate ID is allocated now rather than at spawn time, so the caller gets
            /// back the ID the future character will use and can chain further spawns on its death.
            /// </summary>
            public static int AddCharacterToWorldAfterDeath(CharacterNames characterName,
                                                            CharacterWorldIDs id,
                                                            int onDeathOfCharacterID,
                                                            GameLevelEventSpecialProperty levelSpecialProperty,
                                                            PickupItemType carrying,
                                                            WorldCharacterSpecialProperty characterProperty,
                                                            SideSpawnedFrom side, float outside_left_or_right, float playarea_depth_0_1)
            {
                if (id == CharacterWorldIDs.AutoGenerate)
                {
                    id = GetNextFreeCharacterWorldID();
                }
                World.LevelEvents.AddChainedSpawnCharacter(onDeathOfCharacterID, characterName, (int)id, levelSpecialProperty,
                                                        side, outside_left_or_right, playarea_depth_0_1, carrying, characterProperty);
                return (int)id;
            }


            /// <summary>
            /// Same as above, but the character will appear at a fixed world position.
            /// </summary>
            public static int AddCharacterToWorldAfterDeath(CharacterNames characterName,
                                                            CharacterWorldIDs id,
                                                            int onDeathOfCharacterID,
                                                            GameLevelEventSpecialProperty levelSpecialProperty,
                                                            PickupItemType carrying,
                                                            WorldCharacterSpecialProperty characterProperty,
                                                            Vector3 pos)
            {
                if (id == CharacterWorldIDs.AutoGenerate)
                {
                    id = GetNextFreeCharacterWorldID();
                }


                World.LevelEvents.AddChainedSpawnCharacter(onDeathOfCharacterID, characterName, (int)id, levelSpecialProperty,
                                                        pos, carrying, characterProperty);
                return (int)id;
            }


            /// <summary>
            /// Allocates an ID if asked and converts side and distance into a signed offset. The
            /// character is spawned outside the camera view and its spawn is recorded as a level
            /// event. For example, Left with 1.5 gives -1.5, which the spawner pushes to -3.5
            /// facing PiOver2; Right with 0 becomes 0.01 and then 2.01.
            /// </summary>
            public static int AddCharacterToWorld(CharacterNames characterName,
                                                    CharacterWorldIDs id,
                                                    GameLevelEventSpecialProperty levelSpecialProperty,
                                                    PickupItemType carrying, WorldCharacterSpecialProperty characterProperty,
                                                    SideSpawnedFrom side, float outside_left_or_right, float playarea_depth_0_1)
            {
                if (id == CharacterWorldIDs.AutoGenerate)
                {
                    id = GetNextFreeCharacterWorldID();
                }

                int newID = (int)id;
                outside_left_or_right = World.LevelEvents.HackForScreenRelativePositioning(side, outside_left_or_right);

                World.AddAICharacterToWorldOutsideCameraView(characterName, id, outside_left_or_right, playarea_depth_0_1, carrying, characterProperty);

                //-- LEVEL SCRIPTED EVENTS --
                World.LevelEvents.RecordEvent_CharacterSpawned(id, levelSpecialProperty);

                return newID;
            }

            /// <summary>
            /// Spawns at a given world position and heading, then records the level event; it
            /// returns the ID actually used.
            /// </summary>
            public static int AddCharacterToWorld(CharacterNames characterName,
                                                    CharacterWorldIDs id,
                                                    GameLevelEventSpecialProperty levelSpecialProperty,
                                                    PickupItemType carrying, WorldCharacterSpecialProperty characterProperty,
                                                    Vector3 pos, float directionFacing)
            {
                if (id == CharacterWorldIDs.AutoGenerate)
                {
                    id = GetNextFreeCharacterWorldID();
                }

                int newID = (int)id;

                World.AddAICharacterToWorld(characterName, id, pos, directionFacing, carrying, characterProperty);

                //-- LEVEL SCRIPTED EVENTS --
                World.LevelEvents.RecordEvent_CharacterSpawned(id, levelSpecialProperty);


                return newID;
            }

            /// <summary>
            /// The sign of the input is dropped; its absolute value, at least 0.01, is negated only
            /// for the Left side. The 0.01 floor keeps a zero offset on the right side.
            /// </summary>
            private static float HackForScreenRelativePositioning(SideSpawnedFrom side, float outside_left_or_right)
            {
                float amount_left_or_right = System.Math.Max(System.Math.Abs(outside_left_or_right), 0.01f);
                if (side == SideSpawnedFrom.Left)
                {
                    amount_left_or_right *= -1f;
                }
                return amount_left_or_right;

            }

            public static void SetAutoControlState(bool underControl)
            {
                World.LevelEvents.humanPlayerUnderCPUControlForCutScenes = underControl;
            }

            public static void SetAutoControlPoints(Vector3 player1_GotoPoint, Vector3 player2_GotoPoint)
            {
                World.LevelEvents.autoControlPointPlayer1 = player1_GotoPoint;
                World.LevelEvents.autoControlPointPlayer2 = player2_GotoPoint;
            }

            /// <summary>
            /// Pre-update handles auto-control and chained spawns, then the level state runs, then
            /// the death list is cleared.
            /// </summary>
            public static void UpdateGameLevel()
            {
                World.LevelEvents.Update_PreGameLevelStatesUpdate();


                if (World.gameLevelState != null)
                {
                    World.gameLevelState.Update();
                }

                World.LevelEvents.Update_PostGameLevelStatesUpdate();
            }

            /// <summary>
            /// False before any level state exists.
            /// </summary>
            public static bool NeedToStartNextLevel()
            {
                if (World.gameLevelState != null &&
                    World.gameLevelState.startNextLevelNotification == true)
                {
                    return true;
                }

                return false;
            }

            public static bool HasGameBeenCompleted()
            {
                if (World.gameLevelState != null &&
                    World.gameLevelState.gameFinishedGotoGameStoryScreenNotification == true)
                {
                    return true;
                }

                return false;
            }




            //-- MUSIC SPECIAL EVENTS
            private static bool robotBossHasPassedLowEnergyThreshold = false;
            /// <summary>
            /// Set by EventProcess_RobotBossHasPassedLowEnergyThreshold and cleared on level start
            /// and new game.
            /// </summary>
            public static bool IsRobotBossLowOnEnergy()
            {
                return robotBossHasPassedLowEnergyThreshold;
            }


            public static void Debug_DrawLevelTimeAndCameraPosition()
            {
                if (World.gameLevelState != null)
                {
                    World.gameLevelState.Debug_DrawTimeAndCameraPosition();
                }
            }


            //---------------------------------------------------------------------------------

            public static void EventProcess_RobotBossHasPassedLowEnergyThreshold()
            {
                // Stays true until the next level or game reset.
                World.LevelEvents.robotBossHasPassedLowEnergyThreshold = true;

            }

            public static void EventProcess_DoNotAllowDeathAndRemoval()
            {
                // Stays true until the next level or game reset.
                World.LevelEvents.doNotAllowDeathAndRemoval = true;
            }

            //---------------------------------------------------------------------------------
            public static void EventProcess_PickedUpLoot()
            {
                // The HUD line is shown only on the first loot pickup; the flag is cleared only by
                // a new-game reset, so later levels do not repeat it.
                if (World.LevelEvents.havePickedUpLoot == false)
                {
                    World.LevelEvents.ActOnFirstTimeOccurenceOf_LootPickup();
                }
                World.LevelEvents.havePickedUpLoot = true;
            }
            /// <summary>
            /// Sets the bit for the level the hit happened on; an unknown background sets no bit
            /// but still counts as a hit. The HUD line is shown only for the first hit of the game.
            /// </summary>
            public static void EventProcess_HitBystander(BackgroundName bakgroundOccuredOn)
            {
                if (bakgroundOccuredOn == BackgroundName.DaSlumz)
                {
                    World.LevelEvents.haveHitBystanderLevels |= HitBystanderOnLevel.DaSlumz;
                }
                else if (bakgroundOccuredOn == BackgroundName.Cemetery)
                {
                    World.LevelEvents.haveHitBystanderLevels |= HitBystanderOnLevel.Cemetery;
                }
                else if (bakgroundOccuredOn == BackgroundName.Laboratory)
                {
                    World.LevelEvents.haveHitBystanderLevels |= HitBystanderOnLevel.Laboratory;
                }
                else if (bakgroundOccuredOn == BackgroundName.Mansion)
                {
                    World.LevelEvents.haveHitBystanderLevels |= HitBystanderOnLevel.Mansion;
                }

                if (World.LevelEvents.haveHitBystanders == false)
                {
                    World.LevelEvents.haveHitBystanders = true;
                    World.LevelEvents.ActOnFirstTimeOccurenceOf_BystanderHit();
                }
            }

            /// <summary>
            /// Tests only the bit for the given background; any other background gives false.
            /// </summary>
            public static bool EventProcess_HaveHitBystanderOnLevel(BackgroundName backgroundOccurredOn)
            {
                bool haveHit = false;

                if (backgroundOccurredOn == BackgroundName.DaSlumz)
                {
                    if ((World.LevelEvents.haveHitBystanderLevels & HitBystanderOnLevel.DaSlumz) > 0)
                    {
                        haveHit = true;
                    }
                }
                else if (backgroundOccurredOn == BackgroundName.Cemetery)
                {
                    if ((World.LevelEvents.haveHitBystanderLevels & HitBystanderOnLevel.Cemetery) > 0)
                    {
                        haveHit = true;
                    }
                }
                else if (backgroundOccurredOn == BackgroundName.Laboratory)
                {
                    if ((World.LevelEvents.haveHitBystanderLevels & HitBystanderOnLevel.Laboratory) > 0)
                    {
                        haveHit = true;
                    }
                }
                else if (backgroundOccurredOn == BackgroundName.Mansion)
                {
                    if ((World.LevelEvents.haveHitBystanderLevels & HitBystanderOnLevel.Mansion) > 0)
                    {
                        haveHit = true;
                    }
                }

                return haveHit;
            }

            private static void ActOnFirstTimeOccurenceOf_BystanderHit()
            {
                HUDManager.WriteToTextBar(HUDElementRectangle.ZackHeadBig, "Well, They looked\ndangerous to me!", 180);

            }

            private static void ActOnFirstTimeOccurenceOf_LootPickup()
            {
                HUDManager.WriteToTextBar(HUDElementRectangle.ZackHeadBig, "Robbing from the rich to\nto give to the poor and\nwe iz well poor, heh heh!", 240);

            }


        }


        /// <summary>
        /// Helpers that act on world items directly.
        /// </summary>
        public static class Collision
        {


            /// <summary>
            /// True only for characters whose Z depth is below 0.5; any other item gives false.
            /// </summary>
            public static bool IsNearEdge(WorldItem item)
            {
                bool returnValue = false;

                WorldCharacter character = item as WorldCharacter;
                if (character != null)
                {
                    if (character.GetPosition().Z < 0.5f)
                    {
                        returnValue = true;
                    }
                }

                return returnValue;
            }


            /// <summary>
            /// Tests the given item against every other item. On each overlap a character moves by
            /// half the returned push vector, so a push of (0.4,0,0) moves it 0.2. Several overlaps
            /// add up within one call, and non-character test items are never moved.
            /// </summary>
            public static void CheckAndResolvePersonalAreaCollisions(WorldItem testObj)
            {
                Vector3 pos;
                bool colide;

                foreach (WorldItem item in World.worldItemsList)
                {
                    if (testObj != item)
                    {
                        pos = new Vector3();

                        colide = item.collisionObject.PersonalAreaPushBack(testObj.collisionObject, out pos);

                        if (colide == true)
                        {
                            WorldCharacter character = testObj as WorldCharacter;
                            if (character != null)
                            {
                                Vector3 charPos = character.GetPosition();

                                character.SetPosition(charPos + pos / 2f);
                            }
                        }
                    }


                }
            }


        }

        /// <summary>
        /// Camera scroll state. The camera follows the foremost player but not past the do-not-pass
        /// block, and it can be sent to a scripted move-to position.
        /// </summary>
        public static class BG
        {
            public static float cameraPositionDoNotPassBlock;
            /// <summary>
            /// -9999.9 marks no scripted target, since the camera track is then never below it.
            /// </summary>
            public static float cameraPositionMoveToPosition;
            private static bool isMoving;

            public static float cameraShakeHeight;
            public static float cameraShakeForce;
            public static float cameraMovementSpeed;

            /// <summary>
            /// Counts updates while the camera is held well short of the block, to trigger the go
            /// sign.
            /// </summary>
            public static int goSignTimer;


            static BG()
            {
                World.BG.cameraPositionDoNotPassBlock = 0f;
                World.BG.cameraPositionMoveToPosition = -9999.9f;
                World.BG.isMoving = false;

                World.BG.cameraShakeHeight = 0f;
                World.BG.cameraShakeForce = 0;
                World.BG.cameraMovementSpeed = 0f;

                World.BG.goSignTimer = 0;
            }

            /// <summary>
            /// Resets shake, speed and any scripted target and puts the camera at pos_along; the
            /// do-not-pass block is left unchanged.
            /// </summary>
            internal static void ResetForLevelStart(float pos_along)
            {
                World.BG.cameraShakeHeight = 0f;
                World.BG.cameraShakeForce = 0;
                World.BG.cameraMovementSpeed = 0f;
                World.BG.cameraPositionMoveToPosition = -9999.9f;
                World.Background.Camera.ResetForLevelStart(pos_along);

                World.BG.goSignTimer = 0;
            }

            /// <summary>
            /// This and the following matrix and projection methods forward straight to the
            /// background camera.
            /// </summary>
            public static void GetCameraAxesMatrix(out Matrix axes_mat)
            {
                World.Background.Camera.GetCameraAxesMatrix(out axes_mat);
            }

            public static Matrix GetViewMatrix()
            {
                return World.Background.Camera.GetViewMatrix();
            }

            public static Matrix GetProjectionMatrix()
            {
                return World.Background.Camera.GetProjectionMatrix();
            }

            public static Matrix GetViewProjectionMatrix()
            {
                return World.Background.Camera.GetViewProjectionMatrix();
            }

            public static Matrix GetViewProjectionMatrixForLightMapGeneration()
            {
                return World.Background.Camera.GetViewProjectionMatrixForLightMapGeneration();
            }

            public static Vector2 UnProjectPositionIntoScreenSpace(ref Vector3 pos)
            {
                return World.Background.Camera.UnProjectPositionIntoScreenSpace(ref pos);
            }


            /// <summary>
            /// Camera height is 3 plus extra height from each player's jump, scaled by how deep
            /// that player stands; the higher of the two players is used. Shake is added and the
            /// total is capped at 3.6. For example, 0.5 of jump and 0.2 of shake would give 3.7,
            /// which is stored as 3.6. Heights use the dropdown-safe positions, so respawn falls
            /// are ignored.
            /// </summary>
            internal static void UpdateCameraAndPlayArea()
            {
                Vector3 posP1 = World.GetHumanPlayerPosition_Reports_Yas0_forDropDown(PlayerNumber.PlayerOne);
                Vector3 posP2 = World.GetHumanPlayerPosition_Reports_Yas0_forDropDown(PlayerNumber.PlayerTwo);



                //-- Add to the natural height if the players are jumping up and down --
                float playerDepthProportion = World.BG.JumpHeightToAdditionalCameraHeight_GetDepthProportion(posP1.Z);
                float natural = World.BG.JumpHeightToAdditionalCameraHeight(posP1.Y) * playerDepthProportion;
                float jump_higher_then_upper_boundary = 3f + natural;


                float playerDepthProportion2 = World.BG.JumpHeightToAdditionalCameraHeight_GetDepthProportion(posP2.Z);
                float natural2 = World.BG.JumpHeightToAdditionalCameraHeight(posP2.Y) * playerDepthProportion2;
                float jump_higher_then_upper_boundary2 = 3f + natural2;



                float jump_player_highest = MathHelper.Max(jump_higher_then_upper_boundary, jump_higher_then_upper_boundary2);
                jump_player_highest += World.BG.CalculateAndUpdateCameraShakeAmount();

                //-- if the player jumps too high the camera will follow them, but if they go too high they will go off screen --
                {
                    float max_yetpermitted = 3.6f;
                    if (jump_player_highest > max_yetpermitted)
                    {
                        jump_player_highest = max_yetpermitted;
                    }
                }
                World.Background.Camera.CameraHeight = jump_player_highest;


                //-- Move Forwards --
                World.BG.UpdateUIGoSignTimer();

                // The camera chases whichever player is furthest along X. An absent player reports
                // X 0.
                float fasterPosition = MathHelper.Max(posP1.X, posP2.X);

                // A scripted target ahead of the camera and not past the block is served first,
                // without player-based slowdown. Otherwise the camera follows the foremost player
                // while it is short of the block, and in every other case its speed is reset to 0.
                if ((World.Background.Camera.CameraTrackPosition < World.BG.cameraPositionMoveToPosition) &&
                        (World.BG.cameraPositionMoveToPosition <= World.BG.cameraPositionDoNotPassBlock))
                {
                    World.BG.MoveCameraRight(World.BG.cameraPositionMoveToPosition, fasterPosition, false, true);
                }
                else if (World.Background.Camera.CameraTrackPosition < fasterPosition &&
                            World.Background.Camera.CameraTrackPosition < World.BG.cameraPositionDoNotPassBlock)
                {
                    World.BG.MoveCameraRight(fasterPosition, fasterPosition, true, true);
                }
                else
                {
                    World.BG.cameraMovementSpeed = 0f;
                }

            }

            /// <summary>
            /// slowDown is a SmoothStep over the 2 metres ahead of the camera, rescaled so it runs
            /// from 0.3 to 1. Speed rises by a fifteenth of the maximum per call, reaching the
            /// maximum after 15 calls. Each step is the smaller of speed times slowDown and the
            /// remaining distance, but never less than 0.01. With slow on, the first step is 0.0025
            /// raised to 0.01.
            /// </summary>
            private static void MoveCameraRight(float position_going_to, float currentPlayerPosition, bool addSlowDownNearDependentOnPlayer, bool slow)
            {
                float slow_down_start_distance = 2f;
                float slowDown = 1f;
                if (World.Background.Camera.CameraTrackPosition < currentPlayerPosition)
                {
                    if (addSlowDownNearDependentOnPlayer == true)
                    {
                        slowDown = GeneralMathsHelpers.SmoothStep(World.Background.Camera.CameraTrackPosition,
                                                            World.Background.Camera.CameraTrackPosition + slow_down_start_distance, currentPlayerPosition);
                        slowDown = 0.3f + slowDown * 0.7f;
                    }
                }


                float max = 0.1f;
                if (slow == true)
                {
                    max = 0.037290588f;
                }

                World.BG.cameraMovementSpeed += max / 15f;
                if (World.BG.cameraMovementSpeed >= max)
                {
                    World.BG.cameraMovementSpeed = max;

                }


                float a = MathHelper.Min(World.BG.cameraMovementSpeed * slowDown, position_going_to - World.Background.Camera.CameraTrackPosition);
                a = MathHelper.Max(0.01f, a);
                World.Background.Camera.CameraTrackPosition += a;

            }

            /// <summary>
            /// Counts, up to 1000, while the camera is more than 0.1 behind the block, and resets
            /// to 0 once it is closer. After 60 counts the HUD go sign is switched on; this method
            /// never switches it off.
            /// </summary>
            private static void UpdateUIGoSignTimer()
            {
                if (World.Background.Camera.CameraTrackPosition < World.BG.cameraPositionDoNotPassBlock - 0.1f)
                {
                    if (World.BG.goSignTimer < 1000)
                    {
                        World.BG.goSignTimer++;
                    }
                }
                else
                {
                    World.BG.goSignTimer = 0;
                }

                if (World.BG.goSignTimer > 60)
                {
                    HUDManager.DrawGoSignCycle = true;
                }
            }

            /// <summary>
            /// Passes the jump height to MapTo with input range 0.9 to 2 and output range 0 to 0.6.
            /// </summary>
            public static float JumpHeightToAdditionalCameraHeight(float yy)
            {
                float additionalHeight = 0f;
                additionalHeight = GeneralMathsHelpers.MapTo(0.9f, 2f, 0f, 0.6f, yy);

                return additionalHeight;
            }
            /// <summary>
            /// The play area gives a depth proportion, which MapTo carries from the 0 to 1 range
            /// into the 0.4 to 1 range used to scale jump height.
            /// </summary>
            public static float JumpHeightToAdditionalCameraHeight_GetDepthProportion(float depth)
            {
                float additionalHeight = World.Background.currentBackground.playAreaInfo.GetDepthProption(depth);
                additionalHeight = GeneralMathsHelpers.MapTo(0.0f, 1f, 0.4f, 1f, additionalHeight);
                return additionalHeight;
            }

            public static float GetProportionAcrossScreen(Vector3 worldPos)
            {
                
                return World.Background.Camera.GetProportionAcrossScreen(worldPos);
            }



            public static void SetCameraNotPastPosition(float xx)
            {
                World.BG.cameraPositionDoNotPassBlock = xx;

            }
            public static void SetCameraMoveToPosition(float xx)
            {
                World.BG.cameraPositionMoveToPosition = xx;

            }


            /// <summary>
            /// Debug: pushes the block 5 metres further on.
            /// </summary>
            public static void Debug_SetCameraNotPastPosition_5MetresPastCurrentPos()
            {
                World.BG.cameraPositionDoNotPassBlock += 5f;
            }

            /// <summary>
            /// Debug: pushes the block 5 metres on and sets it as the scripted target, so the
            /// camera scrolls there without waiting for a player.
            /// </summary>
            public static void Debug_SetCameraMoveToPosition_5MetresPastCurrentPos()
            {
                World.BG.cameraPositionDoNotPassBlock += 5f;
                World.BG.cameraPositionMoveToPosition = World.BG.cameraPositionDoNotPassBlock;
            }


            /// <summary>
            /// Strictly past; equal does not count.
            /// </summary>
            public static bool HasCameraPastPosition(float xx)
            {
                return (World.Background.Camera.CameraTrackPosition > xx);
            }

            /// <summary>
            /// True once the camera is within 0.2 before the position, or beyond it.
            /// </summary>
            public static bool IsCameraCloseToPassingPosition(float xx)
            {
                return (World.Background.Camera.CameraTrackPosition > xx - 0.2f);
            }


            /// <summary>
            /// Furthest X of the two players; an absent player counts as X 0.
            /// </summary>
            public static float GetCurrentMaximumOfPlayers_PositionAlongLevel()
            {
                Vector3 pos1 = World.GetHumanPlayerPosition(PlayerNumber.PlayerOne);
                Vector3 pos2 = World.GetHumanPlayerPosition(PlayerNumber.PlayerTwo);

                return MathHelper.Max(pos1.X, pos2.X);
            }

            /// <summary>
            /// Higher of the two players' proportions across the current camera view.
            /// </summary>
            public static float GetCurrentMaximumOfPlayers_ProportionAcrossCurrentScreen()
            {
                Vector3 pos1 = World.GetHumanPlayerPosition(PlayerNumber.PlayerOne);
                Vector3 pos2 = World.GetHumanPlayerPosition(PlayerNumber.PlayerTwo);


                float horizontal_P1 = World.Background.Camera.FindProportionAcrossCurrentCameraView(pos1);
                float horizontal_P2 = World.Background.Camera.FindProportionAcrossCurrentCameraView(pos2);
                return MathHelper.Max(horizontal_P1, horizontal_P2);
            }

            /// <summary>
            /// 3 metres behind the camera track, at depth 1.5 for side one and 3 otherwise, with Y
            /// 0. For example, a track of 12 gives X 9.
            /// </summary>
            public static Vector3 GetPlaceToStartPlayer(PlayerSide side)
            {
                float silly_amount = 3f;

                Vector3 vec = new Vector3();
                vec.X = World.Background.Camera.CameraTrackPosition - silly_amount;
                if (side == PlayerSide.PlayerOneSide)
                {
                    vec.Z = 1.5f;
                }
                else
                {
                    vec.Z = 3f;
                }

                return vec;

            }

            /// <summary>
            /// X is the camera track, Y is 0 and Z is a fixed depth of 2.
            /// </summary>
            public static Vector3 GetCentrePointInCameraView()
            {
                Vector3 vec = new Vector3();
                vec.X = World.Background.Camera.CameraTrackPosition;

                vec.Z = 2f;
                return vec;

            }

            internal static float GetBackgroundPlayAreaWidth()
            {
                return 4f;
            }

            internal static BackgroundStageCamera GetCamera()
            {
                return World.Background.Camera;
            }

            /// <summary>
            /// A negative force makes CalculateAndUpdateCameraShakeAmount push the height upward
            /// first.
            /// </summary>
            public static void ShakeCamera()
            {
                float natural_size = 0.3f;

                World.BG.cameraShakeForce = -natural_size;
            }
            /// <summary>
            /// Each shake kind sets a different starting force; unknown kinds use the ground-punch
            /// force.
            /// </summary>
            public static void ShakeCamera(CameraShake shake)
            {
                CameraShake natural_jump_size = shake;

                switch (natural_jump_size)
                {
                    case CameraShake.GroundPunch:
                        World.BG.cameraShakeForce = -0.3f;
                        break;
                    case CameraShake.SpecialPowerMove:
                        World.BG.cameraShakeForce = -0.1f;
                        break;
                    case CameraShake.ZombieGroundRumble:
                        World.BG.cameraShakeForce = -0.05f;
                        break;
                    default:
                        World.BG.cameraShakeForce = -0.3f;
                        break;
                }
            }

            /// <summary>
            /// Called once per camera update. Height moves against the force, the force halves, and
            /// height is clamped to plus or minus 0.5. It then eases toward zero by a third of its
            /// size, at least 0.005, without crossing zero. For a force of -0.3 the heights run
            /// 0.2, then about 0.233, then about 0.206, and then keep shrinking.
            /// </summary>
            public static float CalculateAndUpdateCameraShakeAmount()
            {


                World.BG.cameraShakeHeight = World.BG.cameraShakeHeight - World.BG.cameraShakeForce;
                World.BG.cameraShakeForce = World.BG.cameraShakeForce / 2f;


                float maximum = 0.5f;

                if (World.BG.cameraShakeHeight < -maximum)
                {
                    World.BG.cameraShakeHeight = -maximum;
                }
                if (World.BG.cameraShakeHeight > maximum)
                {
                    World.BG.cameraShakeHeight = maximum;
                }



                float slowTheSettleDown = Math.Abs(World.BG.cameraShakeHeight) / 3f;
                if (slowTheSettleDown < 0.005f)
                {
                    slowTheSettleDown = 0.005f;
                }

                //-- Validate - make it settle back down over time to zero --
                if (World.BG.cameraShakeHeight < 0f)
                {
                    World.BG.cameraShakeHeight = World.BG.cameraShakeHeight + slowTheSettleDown;

                    if (World.BG.cameraShakeHeight > 0f)
                    {
                        World.BG.cameraShakeHeight = 0f;
                    }
                }
                else if (World.BG.cameraShakeHeight > 0f)
                {
                    World.BG.cameraShakeHeight = World.BG.cameraShakeHeight - slowTheSettleDown;

                    if (World.BG.cameraShakeHeight < 0f)
                    {
                        World.BG.cameraShakeHeight = 0f;
                    }
                }




                return World.BG.cameraShakeHeight;
            }

            public static Vector3 GetPointWithinCurrentCameraView(float xt_0_1, float zt_0_1)
            {
                return World.Background.Camera.GetPointWithinCurrentCameraView(xt_0_1, zt_0_1);
            }
            /// <summary>
            /// Both fractions are random, so the point lands anywhere in the current view.
            /// </summary>
            public static Vector3 GetPointRandomPointWithinCurrentCameraView()
            {
                return World.Background.Camera.GetPointWithinCurrentCameraView(EddsXNAPatternsV2.GenerateRandom.Float(), EddsXNAPatternsV2.GenerateRandom.Float());
            }
            /// <summary>
            /// Forwards to the camera; callers pass negative offsets for the left edge and positive
            /// for the right.
            /// </summary>
            public static Vector3 HACK_GetPointOutideCurrentCameraView(float metres_outside_left_or_right, float playarea_depth)
            {
                return World.Background.Camera.HACK_GetPointOutideCurrentCameraView(metres_outside_left_or_right, playarea_depth);
            }

            /// <summary>
            /// These depth helpers forward to the camera; the first may change the point passed by
            /// reference.
            /// </summary>
            public static void RestrictPointToPlayAreaZDepth(ref Vector3 pointToCheckAndModify)
            {
                World.Background.Camera.RestrictPointToPlayAreaZDepth(ref pointToCheckAndModify);
            }
            public static bool PointNeedsToBeRestrictedToPlayAreaZDepth(ref Vector3 pointToCheckAndModify)
            {
                return World.Background.Camera.PointNeedsToBeRestrictedToPlayAreaZDepth(ref pointToCheckAndModify);
            }
            public static float PointNeedsToBeRestrictedToPlayAreaZDepth_ByThisMuch(ref Vector3 pointToCheckAndModify)
            {
                return World.Background.Camera.PointNeedsToBeRestrictedToPlayAreaZDepth_ByThisMuch(ref pointToCheckAndModify);
            }

        }


    }
}
