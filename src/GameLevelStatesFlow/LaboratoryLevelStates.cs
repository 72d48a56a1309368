/*
 * Scripts the Laboratory level as a series of state methods registered under GLSLevelStateIDs.
 * Initial_state sets up the level and the opening wave. After that the states come in pairs. An
 * odd state waits until every non-bystander has died and then raises the camera limit. The
 * following even state waits for the camera to scroll far enough, adds the next wave and any
 * follow-ups chained to particular characters' deaths, and then names the next waiting state.
 * After ST_14 the two boss characters arrive, a timed speech plays while characters are paused,
 * and winning the fight hands over to the end-of-level IDs. Progress is tracked in the base
 * class's current state and in World.LevelEvents; this class keeps only the constant BaddieGap.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using SkinningSample.GameWorld;
using SkinningSample.HUD;
using SkinningSample.Background;
using SkinningSample.GlobalIdentifiers;


namespace SkinningSample.GameLevelStatesFlow
{
    //----------------------------------------------

    public class LaboratoryLevelStates : GameLevelStates
    {

        //------------------------------------------

        private const float BaddieGap = 1.778f;

        //------------------------------------------

        protected override void BuildLevelStates()
        {
            //---

            AddState(GLSLevelStateIDs.InitialState, new GameLevelStateDelegates(Initial_state));
            // Each wave uses two consecutive IDs. The odd one waits for the previous wave to be
            // cleared, and the even one spawns the next wave once the camera has moved far enough.
            // The pairs run from ST_01/ST_02 to ST_13/ST_14, and each state names its successor
            // explicitly, except ST_01.
            AddState(GLSLevelStateIDs.ST_01, new GameLevelStateDelegates(GLS_State_01));
            AddState(GLSLevelStateIDs.ST_02, new GameLevelStateDelegates(GLS_State_02));
            AddState(GLSLevelStateIDs.ST_03, new GameLevelStateDelegates(GLS_State_03));
            AddState(GLSLevelStateIDs.ST_04, new GameLevelStateDelegates(GLS_State_04));
            AddState(GLSLevelStateIDs.ST_05, new GameLevelStateDelegates(GLS_State_05));
            AddState(GLSLevelStateIDs.ST_06, new GameLevelStateDelegates(GLS_State_06));
            AddState(GLSLevelStateIDs.ST_07, new GameLevelStateDelegates(GLS_State_07));
            AddState(GLSLevelStateIDs.ST_08, new GameLevelStateDelegates(GLS_State_08));
            AddState(GLSLevelStateIDs.ST_09, new GameLevelStateDelegates(GLS_State_09));
            AddState(GLSLevelStateIDs.ST_10, new GameLevelStateDelegates(GLS_State_10));
            AddState(GLSLevelStateIDs.ST_11, new GameLevelStateDelegates(GLS_State_11));
            AddState(GLSLevelStateIDs.ST_12, new GameLevelStateDelegates(GLS_State_12));
            AddState(GLSLevelStateIDs.ST_13, new GameLevelStateDelegates(GLS_State_13));
            AddState(GLSLevelStateIDs.ST_14, new GameLevelStateDelegates(GLS_State_14));

            // ST_14 reaches this group through SetCurrentState_Boss_Arrive. Boss_Arrive and
            // Boss_Speech each leave with SetCurrentState_GoToNext, so they rely on the base
            // class's idea of the next state. Boss_Fight instead jumps straight into the end
            // sequence.
            AddState(GLSLevelStateIDs.Boss_Arrive, new GameLevelStateDelegates(GLS_Boss_Arrive));
            AddState(GLSLevelStateIDs.Boss_Speech, new GameLevelStateDelegates(GLS_Boss_Speech));
            AddState(GLSLevelStateIDs.Boss_Fight, new GameLevelStateDelegates(GLS_Boss_Fight));


            // No state in this class selects these three IDs by name; Boss_Fight enters the
            // sequence through SetCurrentState_EndStates_BeginEndingShortTimeDelay.
            AddState(GLSLevelStateIDs.EndLevelState_Begin, new GameLevelStateDelegates(GLS_EndLevelStates_ShortTimeDelay));
            AddState(GLSLevelStateIDs.EndLevelState_FadeAndScoring, new GameLevelStateDelegates(GLS_EndLevelStates_FadeOutAndScoring));
            AddState(GLSLevelStateIDs.EndLevelState_FinisedScoring_OnToNextLevel, new GameLevelStateDelegates(GLS_EndLevelStates_FinisedScoring_OnToNextLevel));

            AddState(GLSLevelStateIDs.DummyEnd, new GameLevelStateDelegates(GLS_DummyEnd));

            //---
        }

        //------------------------------------------
        protected override void ResetForLevelStartDerived()
        {
        }



        #region Helper functions


        //---    

        private void AddJumpers_2_AfterDeath(int chainToCharID)
        {

            // Queues two RobotTinyRunner spawns keyed to chainToCharID, one from each side, with
            // last values 0.2 (right) and 0.8 (left). chainToCharID must be an ID returned by an
            // earlier add; callers pass a GLIDCatcher or GLIDVictim from the same state. Both
            // return values are discarded, so nothing further can be chained to these runners.
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.RobotTinyRunner,
                                    CharacterWorldIDs.AutoGenerate,
                                    chainToCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet,
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    0, 0.2f);

            // Mirrors the call above with the same character and first value 0, but from the
            // opposite side and with 0.8 in place of 0.2.
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.RobotTinyRunner,
                                    CharacterWorldIDs.AutoGenerate,
                                    chainToCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet,
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Left,
                                    0, 0.8f);

        }

        //---    

        private void AddJumpers_2()
        {

            // Adds the same right/left RobotTinyRunner pair as AddJumpers_2_AfterDeath, but
            // unconditionally instead of keyed to a death. The IDs are discarded, so these two
            // cannot anchor later chains; ST_02 and ST_10 use this to pad a wave.
            World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.RobotTinyRunner,
                                    CharacterWorldIDs.AutoGenerate,
                                    GameLevelEventSpecialProperty.NoFlagsSet,
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    0, 0.2f);

            World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.RobotTinyRunner,
                                    CharacterWorldIDs.AutoGenerate,
                                    GameLevelEventSpecialProperty.NoFlagsSet,
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Left,
                                    0, 0.8f);

        }

        #endregion

        #region State Methods

        //---    

        private void Initial_state()
        {
            // Initial_state does all of its work in one call and then sets ST_01 without any
            // condition, so none of these setup steps is repeated.
            LevHelp_ResetManyDifferentAndVariedStatesForNewLevel();

            World.BG.ResetForLevelStart(SCR1);


            LevHelp_StartMusicForLevelStart(MusicNames.TechLab);

            // Passing BackgroundName.Laboratory makes the stage-start text match this level's
            // background.
            HUDManager.StartDrawingStageStartText(Background.BackgroundName.Laboratory);

            LevHelp_SetPlayerPositionsAndRelenishEnergyForStart();

            // A limit of 0 holds the camera at the first screen until the opening wave is cleared;
            // ST_01 raises it to one BaddieGap.
            SCR_SetCameraNotPastScreen(0);

            // The opening wave is two characters from opposite sides. Neither ID is kept, so
            // nothing is chained to them, and ST_01 simply waits for both to die.
            World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy_JumpJick,
                                    CharacterWorldIDs.AutoGenerate,
                                    GameLevelEventSpecialProperty.NoFlagsSet,
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Left,
                                    0, 0.1f);
            World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Barger,
                                    CharacterWorldIDs.AutoGenerate,
                                    GameLevelEventSpecialProperty.NoFlagsSet,
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    5.5f, 0.5f);




            // The first wave is queued before this transition, within the same call, so ST_01
            // starts polling with it already in place.
            SetCurrentState(GLSLevelStateIDs.ST_01);

        }


        //---

        private void GLS_State_01()
        {
            // The state polls this check and does nothing until every character except the
            // bystanders has died.
            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                // BaddieGap (1.778) is the camera distance between waves. After wave n is cleared
                // the limit becomes n gaps, so here the camera may scroll 1.778.
                SCR_SetCameraNotPastScreen(BaddieGap);
                // This is the only wait state that advances with GoToNext instead of naming its
                // target. ST_03 to ST_13 each set an explicit ID, so reaching ST_02 depends on the
                // base class's ordering.
                SetCurrentState_GoToNext();
            }
        }
        //---

        private void GLS_State_02()
        {
            // 0.889 is half of BaddieGap (1.778 / 2), so the wave spawns when the camera is half a
            // gap short of the one-gap limit set by ST_01. Every later spawn state up to ST_12
            // uses the same form, BaddieGap * n - 0.889.
            if (SCR_HasCameraPastScreen(0.889f))
            {


                // GLIDLast keeps the Blocker's world ID so that a Leroy can be chained to its
                // death further down.
                int GLIDLast;

                GLIDLast = World.LevelEvents.AddCharacterToWorld(
                CharacterNames.Blocker,
                CharacterWorldIDs.AutoGenerate,
                GameLevelEventSpecialProperty.NoFlagsSet,
                PickupItemType.PowerPill,
                WorldCharacterSpecialProperty.NotSet,
                SideSpawnedFrom.Right,
                4, 0.5f);

                // GLIDCatcher keeps the Woman_Yolanda's ID. Three characters hang off it below: a
                // Leroy_Kick and the two-runner pair.
                int GLIDCatcher;


                GLIDCatcher = World.LevelEvents.AddCharacterToWorld(
                CharacterNames.Woman_Yolanda,
                CharacterWorldIDs.AutoGenerate,
                GameLevelEventSpecialProperty.NoFlagsSet,
                PickupItemType.NotSet,
                WorldCharacterSpecialProperty.NotSet,
                SideSpawnedFrom.Left,
                0, 0.5f);

                // These runners are not keyed to any death, so they are added together with the
                // Blocker and Woman_Yolanda.
                AddJumpers_2();

                // Keyed to GLIDLast, the Blocker carrying the PowerPill. The return value is
                // dropped, so the chain ends with this Leroy.
                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.Leroy,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDLast,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Left,
                                            0f, 0.5f);

                // First of the follow-ups keyed to GLIDCatcher. All three share one key, so the
                // Woman_Yolanda's death releases them together rather than one after another.
                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.Leroy_Kick,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDCatcher,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Right,
                                            1, 0.5f);
                AddJumpers_2_AfterDeath(GLIDCatcher);

                // The state changes in the same branch that spawns the wave, so this block runs
                // once. If the state stayed ST_02, the camera test would still pass on later runs
                // and the wave would be added again. Every spawn state ends this way.
                SetCurrentState(GLSLevelStateIDs.ST_03);


            }




        }

        //---

        private void GLS_State_03()
        {
            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                SetCurrentState(GLSLevelStateIDs.ST_04);
                // Raises the limit to two gaps (1.778 * 2 = 3.556). ST_04 spawns once the camera
                // passes 2.667, half a gap before that.
                SCR_SetCameraNotPastScreen(BaddieGap * 2);
            }
        }
        //---

        private void GLS_State_04()
        {


            // The threshold is 1.778 * 2 - 0.889 = 2.667, half a gap short of the 3.556 limit set
            // by ST_03.
            if (SCR_HasCameraPastScreen((BaddieGap * 2f) - 0.889f))
            {


                int GLIDCatcher;
                // GLIDVictim works as a moving cursor. Each chained RobotSmallExploder below is
                // keyed to the previous one, and its returned ID overwrites the variable, so the
                // exploders come one at a time.
                int GLIDVictim;


                // This Leroy_Kick carries a PowerPill and anchors a single Leroy follow-up.
                GLIDCatcher = World.LevelEvents.AddCharacterToWorld(
                CharacterNames.Leroy_Kick,
                CharacterWorldIDs.AutoGenerate,
                GameLevelEventSpecialProperty.NoFlagsSet,
                PickupItemType.PowerPill,
                WorldCharacterSpecialProperty.NotSet,
                SideSpawnedFrom.Right,
                0, 0.25f);


                // Head of a five-long exploder chain: this one, then four more, each released when
                // the one before it dies.
                GLIDVictim = World.LevelEvents.AddCharacterToWorld(
                                       CharacterNames.RobotSmallExploder,
                                       CharacterWorldIDs.AutoGenerate,
                                       GameLevelEventSpecialProperty.NoFlagsSet,
                                       PickupItemType.NotSet,
                                       WorldCharacterSpecialProperty.NotSet,
                                       SideSpawnedFrom.Right,
                                       0, 0.5f);


                // chainEnd keeps the Leroy_JumpJick carrying a GoldBar, so that a Barger can
                // follow its death.
                int chainEnd = World.LevelEvents.AddCharacterToWorld(
                CharacterNames.Leroy_JumpJick,
                CharacterWorldIDs.AutoGenerate,
                GameLevelEventSpecialProperty.NoFlagsSet,
                PickupItemType.GoldBar,
                WorldCharacterSpecialProperty.NotSet,
                SideSpawnedFrom.Left,
                3, 0.75f);


                // The return value is dropped, so nothing chains after this Leroy.
                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.Leroy,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDCatcher,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Left,
                                            0f, 0.15f);

                // Second exploder. Its ID replaces GLIDVictim, so the next exploder is keyed to
                // this one rather than to the first.
                GLIDVictim = World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.RobotSmallExploder,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDVictim,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Right,
                                            1, 0.5f);

                // Keyed to chainEnd rather than GLIDVictim, so the Barger depends on the
                // Leroy_JumpJick's death and not on the exploder chain.
                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.Barger,
                                            CharacterWorldIDs.AutoGenerate,
                                            chainEnd,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Right,
                                            1, 0.65f);

                // Third exploder, keyed to the second; the reassignment moves the cursor on again.
                GLIDVictim = World.LevelEvents.AddCharacterToWorldAfterDeath(
                                           CharacterNames.RobotSmallExploder,
                                           CharacterWorldIDs.AutoGenerate,
                                           GLIDVictim,
                                           GameLevelEventSpecialProperty.NoFlagsSet,
                                           PickupItemType.NotSet,
                                           WorldCharacterSpecialProperty.NotSet,
                                           SideSpawnedFrom.Left,
                                           0, 0.5f);

                // Fourth exploder, keyed to the third.
                GLIDVictim = World.LevelEvents.AddCharacterToWorldAfterDeath(
                                           CharacterNames.RobotSmallExploder,
                                           CharacterWorldIDs.AutoGenerate,
                                           GLIDVictim,
                                           GameLevelEventSpecialProperty.NoFlagsSet,
                                           PickupItemType.NotSet,
                                           WorldCharacterSpecialProperty.NotSet,
                                           SideSpawnedFrom.Left,
                                           0, 0.5f);

                // Fifth and last exploder in the chain, keyed to the fourth.
                GLIDVictim = World.LevelEvents.AddCharacterToWorldAfterDeath(
                                           CharacterNames.RobotSmallExploder,
                                           CharacterWorldIDs.AutoGenerate,
                                           GLIDVictim,
                                           GameLevelEventSpecialProperty.NoFlagsSet,
                                           PickupItemType.NotSet,
                                           WorldCharacterSpecialProperty.NotSet,
                                           SideSpawnedFrom.Right,
                                           1, 0.5f);


                // Like ST_02, the state changes here so that the wave is added only once.
                SetCurrentState(GLSLevelStateIDs.ST_05);


            }




        }


        //---

        private void GLS_State_05()
        {
            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                SetCurrentState(GLSLevelStateIDs.ST_06);
                // Three gaps: 1.778 * 3 = 5.334. ST_06 triggers at 4.445.
                SCR_SetCameraNotPastScreen(BaddieGap * 3);
            }

        }
        //---

        private void GLS_State_06()
        {





            // The threshold is 1.778 * 3 - 0.889 = 4.445.
            if (SCR_HasCameraPastScreen((BaddieGap * 3f) - 0.889f))
            {



                //----

                int GLIDCatcher;
                int GLIDVictim;
                // Four characters added first each get their own follow-up below: GLIDCatcher,
                // GLIDVictim, chainEnd and GLIDSecondCatcher. Every death in the first group
                // therefore releases something new.
                int GLIDSecondCatcher;


                GLIDCatcher = World.LevelEvents.AddCharacterToWorld(
                CharacterNames.Leroy_Kick,
                CharacterWorldIDs.AutoGenerate,
                GameLevelEventSpecialProperty.NoFlagsSet,
                PickupItemType.NotSet,
                WorldCharacterSpecialProperty.NotSet,
                SideSpawnedFrom.Right,
                0, 0.25f);

                // This ScareD carries a GoldBar. Its death releases the two-runner pair further
                // down.
                GLIDVictim = World.LevelEvents.AddCharacterToWorld(
                CharacterNames.ScareD,
                CharacterWorldIDs.AutoGenerate,
                GameLevelEventSpecialProperty.NoFlagsSet,
                PickupItemType.GoldBar,
                WorldCharacterSpecialProperty.NotSet,
                SideSpawnedFrom.Right,

                3, 0.5f);


                int chainEnd = World.LevelEvents.AddCharacterToWorld(
                CharacterNames.Leroy_JumpJick,
                CharacterWorldIDs.AutoGenerate,
                GameLevelEventSpecialProperty.NoFlagsSet,
                PickupItemType.NotSet,
                WorldCharacterSpecialProperty.NotSet,
                SideSpawnedFrom.Left,
                0, 0.75f);


                // A second Leroy from the left whose own follow-up is another Leroy, the last call
                // before the state change.
                GLIDSecondCatcher = World.LevelEvents.AddCharacterToWorld(
                                       CharacterNames.Leroy,
                                       CharacterWorldIDs.AutoGenerate,
                                       GameLevelEventSpecialProperty.NoFlagsSet,
                                       PickupItemType.NotSet,
                                       WorldCharacterSpecialProperty.NotSet,
                                       SideSpawnedFrom.Left,
                                       3, 0.25f);




                //----


                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.Leroy,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDCatcher,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Left,
                                            0f, 0.15f);

                // Keyed to the ScareD, so these runners appear only after it has died.
                AddJumpers_2_AfterDeath(GLIDVictim);


                // Keyed to chainEnd. This follow-up Leroy carries a Chicken pickup and comes from
                // the right, although its trigger came from the left.
                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.Leroy,
                                            CharacterWorldIDs.AutoGenerate,
                                            chainEnd,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.Chicken,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Right,
                                            0, 0.65f);


                // Keyed to GLIDSecondCatcher; the return value is dropped, so the chain stops
                // here.
                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.Leroy,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDSecondCatcher,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Left,
                                            0f, 0.15f);


                // The state changes in the same branch, so the wave and its chains are queued only
                // once.
                SetCurrentState(GLSLevelStateIDs.ST_07);


            }



        }

        //---

        private void GLS_State_07()
        {
            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                SetCurrentState(GLSLevelStateIDs.ST_08);
                // Four gaps: 1.778 * 4 = 7.112. ST_08 triggers at 6.223.
                SCR_SetCameraNotPastScreen(BaddieGap * 4);
            }

        }
        //---

        private void GLS_State_08()
        {





            // The threshold is 1.778 * 4 - 0.889 = 6.223.
            if (SCR_HasCameraPastScreen((BaddieGap * 4f) - 0.889f))
            {






                //----------------------------------------------

                int GLIDCatcher;
                // GLIDKicker and GLLastOfChainSingles are anchors for follow-ups. GLIDVictim and
                // GLIDNextVictim take turns as the working ID of a branching exploder chain.
                int GLIDKicker;
                int GLIDVictim;
                int GLIDNextVictim;
                int GLLastOfChainSingles;



                // This Leroy anchors two follow-ups further down, a Barger and another Leroy, both
                // released by its death.
                GLIDCatcher = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy,
                    CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet,
                    PickupItemType.NotSet,
                    WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right,
                    1.0f, 0.5f);

                GLIDKicker = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy_Kick,
                    CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet,
                    PickupItemType.NotSet,
                    WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Left,
                    0, 0.5f);

                // The Leroy_JumpJick also anchors two follow-ups, one from each side.
                GLLastOfChainSingles = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.Leroy_JumpJick,
                    CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet,
                    PickupItemType.NotSet,
                    WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right,
                    5, 0.8f);

                // Root of the exploder tree. Each kept exploder releases two more when it dies,
                // but only the right-hand one's ID is kept, so the tree grows along one branch: 1
                // + 2 + 2 + 2 = 7 exploders in all.
                GLIDVictim = World.LevelEvents.AddCharacterToWorld(
                    CharacterNames.RobotSmallExploder,
                    CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet,
                    PickupItemType.NotSet,
                    WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right,
                    2, 0.2f);

                // The Barger and the Leroy below share GLIDCatcher as their key, so one death
                // releases both.
                World.LevelEvents.AddCharacterToWorldAfterDeath(
                    CharacterNames.Barger,
                    CharacterWorldIDs.AutoGenerate,
                    GLIDCatcher,
                    GameLevelEventSpecialProperty.NoFlagsSet,
                    PickupItemType.NotSet,
                    WorldCharacterSpecialProperty.NotSet,
                    SideSpawnedFrom.Right,
                    0, 0.15f);

                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                           CharacterNames.Leroy,
                                           CharacterWorldIDs.AutoGenerate,
                                           GLIDCatcher,
                                           GameLevelEventSpecialProperty.NoFlagsSet,
                                           PickupItemType.NotSet,
                                           WorldCharacterSpecialProperty.NotSet,
                                           SideSpawnedFrom.Right,
                                           0f, 0.5f);

                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.Leroy,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDKicker,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Right,
                                            0f, 0.25f);


                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.Leroy_JumpJick,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLLastOfChainSingles,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Right,
                                            0, 0.85f);

                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.Leroy,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLLastOfChainSingles,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Left,
                                            0f, 0.15f);

                // Kept as GLIDNextVictim, so the next pair hangs off this one and not off its
                // left-hand sibling.
                GLIDNextVictim = World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.RobotSmallExploder,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDVictim,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Right,
                                            1, 0.2f);


                // Sibling of the exploder above with the same trigger. Its ID is dropped, so its
                // death releases nothing further.
                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.RobotSmallExploder,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDVictim,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Left,
                                            0, 0.2f);



                // Overwrites GLIDVictim with a third-level exploder. Any call keyed to the root
                // exploder must come before this line, because GLIDVictim no longer holds the root
                // afterwards.
                GLIDVictim = World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.RobotSmallExploder,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDNextVictim,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Right,
                                            1, 0.2f);

                // The left sibling, keyed to GLIDNextVictim. Its ID is dropped.
                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.RobotSmallExploder,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDNextVictim,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Left,
                                            1, 0.2f);

                // The final pair is keyed to the reassigned GLIDVictim. Both IDs are dropped, so
                // the tree ends here.
                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.RobotSmallExploder,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDVictim,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Right,
                                            1, 0.8f);

                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.RobotSmallExploder,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDVictim,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Left,
                                            0, 0.8f);


                // The state change stops a second copy of this tree from being queued.
                SetCurrentState(GLSLevelStateIDs.ST_09);


            }


        }


        //---

        private void GLS_State_09()
        {
            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                SetCurrentState(GLSLevelStateIDs.ST_10);
                // Five gaps: 1.778 * 5 = 8.89. ST_10 triggers at 8.001.
                SCR_SetCameraNotPastScreen(BaddieGap * 5);
            }

        }

        //---

        private void GLS_State_10()
        {





            // The threshold is 1.778 * 5 - 0.889 = 8.001.
            if (SCR_HasCameraPastScreen((BaddieGap * 5f) - 0.889f))
            {
                //----



                int GLIDCatcher;
                int GLIDVictim;



                // This Leroy anchors one follow-up, a Leroy carrying a DrunkPill.
                GLIDCatcher = World.LevelEvents.AddCharacterToWorld(
                CharacterNames.Leroy,
                CharacterWorldIDs.AutoGenerate,
                GameLevelEventSpecialProperty.NoFlagsSet,
                PickupItemType.NotSet,
                WorldCharacterSpecialProperty.NotSet,
                SideSpawnedFrom.Right,
                1.0f, 0.5f);

                // The Woman_Yolanda's death releases three exploders at once, because all three
                // are keyed to this same ID.
                GLIDVictim = World.LevelEvents.AddCharacterToWorld(
                CharacterNames.Woman_Yolanda,
                CharacterWorldIDs.AutoGenerate,
                GameLevelEventSpecialProperty.NoFlagsSet,
                PickupItemType.NotSet,
                WorldCharacterSpecialProperty.NotSet,
                SideSpawnedFrom.Left,
                0, 0.5f);



                // Unchained extras go in alongside the anchors: this Leroy_JumpJick, the runner
                // pair and a second Leroy_JumpJick.
                World.LevelEvents.AddCharacterToWorld(
                CharacterNames.Leroy_JumpJick,
                CharacterWorldIDs.AutoGenerate,
                GameLevelEventSpecialProperty.NoFlagsSet,
                PickupItemType.NotSet,
                WorldCharacterSpecialProperty.NotSet,
                SideSpawnedFrom.Right,
                3, 0.8f);

                AddJumpers_2();

                World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy_JumpJick,
                                    CharacterWorldIDs.AutoGenerate,
                                    GameLevelEventSpecialProperty.NoFlagsSet,
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    5, 0.1f);




                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.Leroy,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDCatcher,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.DrunkPill,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Left,
                                            0f, 0.15f);

                // All three exploders use GLIDVictim as their key, and their returns are dropped.
                // They therefore come together, unlike the one-at-a-time chains in ST_04 and
                // ST_08.
                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.RobotSmallExploder,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDVictim,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Right,
                                            0.5f, 0.15f);

                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.RobotSmallExploder,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDVictim,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Right,
                                            0.5f, 0.85f);

                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.RobotSmallExploder,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDVictim,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Left,
                                            0.5f, 0.85f);


                // The state change ensures that this wave is queued only once.
                SetCurrentState(GLSLevelStateIDs.ST_11);


            }




        }

        //---

        private void GLS_State_11()
        {
            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                SetCurrentState(GLSLevelStateIDs.ST_12);
                // Six gaps: 1.778 * 6 = 10.668. ST_12 triggers at 9.779.
                SCR_SetCameraNotPastScreen(BaddieGap * 6);
            }
        }

        //---

        private void GLS_State_12()
        {





            // The threshold is 1.778 * 6 - 0.889 = 9.779.
            if (SCR_HasCameraPastScreen((BaddieGap * 6f) - 0.889f))
            {





                //----

                int GLIDCatcher;
                int GLIDVictim;



                // This Leroy carries a PowerPill. The Leroy follow-up and the runner pair further
                // down both wait on its death.
                GLIDCatcher = World.LevelEvents.AddCharacterToWorld(
                CharacterNames.Leroy,
                CharacterWorldIDs.AutoGenerate,
                GameLevelEventSpecialProperty.NoFlagsSet,
                PickupItemType.PowerPill,
                WorldCharacterSpecialProperty.NotSet,
                SideSpawnedFrom.Right,
                0, 0.5f);

                GLIDVictim = World.LevelEvents.AddCharacterToWorld(
                CharacterNames.ScareD,
                CharacterWorldIDs.AutoGenerate,
                GameLevelEventSpecialProperty.NoFlagsSet,
                PickupItemType.NotSet,
                WorldCharacterSpecialProperty.NotSet,
                SideSpawnedFrom.Left,
                0, 0.5f);



                // Two more Leroys with the same values from opposite sides; the left one carries a
                // GoldBar.
                World.LevelEvents.AddCharacterToWorld(
                CharacterNames.Leroy,
                CharacterWorldIDs.AutoGenerate,
                GameLevelEventSpecialProperty.NoFlagsSet,
                PickupItemType.NotSet,
                WorldCharacterSpecialProperty.NotSet,
                SideSpawnedFrom.Right,
                3, 0.8f);

                World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy,
                                    CharacterWorldIDs.AutoGenerate,
                                    GameLevelEventSpecialProperty.NoFlagsSet,
                                    PickupItemType.GoldBar,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Left,
                                    3, 0.8f);


                World.LevelEvents.AddCharacterToWorldAfterDeath(
                                            CharacterNames.Leroy,
                                            CharacterWorldIDs.AutoGenerate,
                                            GLIDCatcher,
                                            GameLevelEventSpecialProperty.NoFlagsSet,
                                            PickupItemType.NotSet,
                                            WorldCharacterSpecialProperty.NotSet,
                                            SideSpawnedFrom.Left,
                                            0f, 0.15f);

                // Keyed to the same GLIDCatcher as the Leroy above, so all three follow-ups appear
                // together.
                AddJumpers_2_AfterDeath(GLIDCatcher);




                // The state change keeps this wave from being added again.
                SetCurrentState(GLSLevelStateIDs.ST_13);


            }




        }

        //---

        private void GLS_State_13()
        {
            if (World.LevelEvents.HaveAllDiedExceptTheBystanders())
            {
                SetCurrentState(GLSLevelStateIDs.ST_14);
                // Unlike the earlier wait states, this limit is an absolute camera position,
                // 133.84, set through SCR_SetCameraNotPast_Position rather than as a multiple of
                // BaddieGap.
                SCR_SetCameraNotPast_Position(133.84f);
            }
        }

        //---

        private void GLS_State_14()
        {





            // The threshold is 1.778 * 6 + 0.889 = 11.557, half a gap beyond the six-gap mark,
            // rather than half a gap short of it as in the other spawn states.
            if (SCR_HasCameraPastScreen((BaddieGap * 6)+0.889f))
            {





                //----



                World.LevelEvents.AddCharacterToWorld(
                  CharacterNames.RobotSmallExploder,
                   CharacterWorldIDs.AutoGenerate,
                    GameLevelEventSpecialProperty.NoFlagsSet,
                  PickupItemType.GoldBar,
                    WorldCharacterSpecialProperty.NotSet,
                     SideSpawnedFrom.Right,
                   1, 0.5f);

                // A second GoldBar exploder from the same side, with first value 5 instead of 1.
                World.LevelEvents.AddCharacterToWorld(
                CharacterNames.RobotSmallExploder,
                CharacterWorldIDs.AutoGenerate,
                GameLevelEventSpecialProperty.NoFlagsSet,
                PickupItemType.GoldBar,
                WorldCharacterSpecialProperty.NotSet,
                SideSpawnedFrom.Right,
                5, 0.5f);


                // Boss_Arrive also checks that everyone except the bystanders has died, so these
                // two exploders must be killed before the bosses appear.
                SetCurrentState_Boss_Arrive();


            }




        }

        //---

        private void GLS_Boss_Arrive()
        {

            // Both conditions must hold: the last wave must be dead and the camera must be near
            // SCR_Trigger_LabBoss. Clearing the wave early does not start the boss until the
            // camera gets there.
            if (World.LevelEvents.HaveAllDiedExceptTheBystanders() && World.BG.IsCameraCloseToPassingPosition(SCR_Trigger_LabBoss))
            {
                // The limit and the move target are the same position, SCR_Last_Lab, so the camera
                // is sent there and cannot scroll past it.
                World.BG.SetCameraNotPastPosition(SCR_Last_Lab);
                World.BG.SetCameraMoveToPosition(SCR_Last_Lab);
                // Level music is stopped before the boss track starts.
                AudioManager.StopAllLevelMusic();
                AudioManager.PlayMusic(MusicNames.BossMusic);

                // The two bosses use fixed IDs instead of AutoGenerate, unlike every other spawn
                // in this class. They are placed through the Vector3 overload at x 141.19, with z
                // 0.5 and 3.5, and rotated 3 * PiOver2 = 3π/2 radians (270 degrees).
                World.LevelEvents.AddCharacterToWorld(
                   CharacterNames.FireAndIce_Fire,
                   CharacterWorldIDs.FireAndIce_Fire,
                    GameLevelEventSpecialProperty.NoFlagsSet,
                  PickupItemType.NotSet,
                    WorldCharacterSpecialProperty.NotSet,
                   new Vector3(141.19f, 0, 0.5f), (float)(3f * MathHelper.PiOver2));

                World.LevelEvents.AddCharacterToWorld(
                   CharacterNames.FireAndIce_Ice,
                   CharacterWorldIDs.FireAndIce_Ice,
                    GameLevelEventSpecialProperty.NoFlagsSet,
                  PickupItemType.NotSet,
                    WorldCharacterSpecialProperty.NotSet,
                   new Vector3(141.19f, 0, 3.5f), (float)(3f * MathHelper.PiOver2));


                // Boss_Speech follows Boss_Arrive in the AddState order, and GoToNext is how this
                // state leaves.
                SetCurrentState_GoToNext();
            }
        }

        //---
        private void GLS_Boss_Speech()
        {
            // Both auto-control points share the x value SCR_StandPoint_LabBoss and differ only in
            // z, from 1.5 to 3.0.
            Vector3 from = new Vector3(SCR_StandPoint_LabBoss, 0f, 1.5f);
            Vector3 to = new Vector3(SCR_StandPoint_LabBoss, 0f, 3.0f);

            // These three calls are unconditional, so they are reapplied on every run of
            // Boss_Speech until the exit branch turns them off.
            World.LevelEvents.SetAutoControlPoints(from, to);
            World.LevelEvents.SetAutoControlState(true);
            World.SetPauseState(PauseState.Pause_Characters);

            // inStateCounter measures time in this state. The four lines are keyed with IsAtTime
            // to 3, 7.5, 9 and 12.5, and each branch only writes a text bar.
            if(inStateCounter.IsAtTime(3f))
            {
                HUDManager.WriteToTextBar(HUDElementRectangle.IanHeadBig, "It seems that the Mayor's\nPower extends far beyond\njust organised crime", 240);
            }

            if (inStateCounter.IsAtTime(7.5f))
            {
                HUDManager.WriteToTextBar(HUDElementRectangle.FireAndIceHeadBig, "...", 60);
            }


            if (inStateCounter.IsAtTime(9f))
            {
                HUDManager.WriteToTextBar(HUDElementRectangle.IanHeadBig, "I must put a stop\nto this", 180);
            }

            if (inStateCounter.IsAtTime(12.5f))
            {
                HUDManager.WriteToTextBar(HUDElementRectangle.FireAndIceHeadBig, "...", 60);
            }


            // The exit uses IsPastTime instead of IsAtTime. Before leaving it turns auto control
            // off and unpauses characters, undoing the setup at the top of this method. Without
            // those two calls, the pause and auto control would carry into the fight.
            if (inStateCounter.IsPastTime(14f))
            {
                World.LevelEvents.SetAutoControlState(false);
                World.SetPauseState(PauseState.UnPause_Characters);
                SetCurrentState_GoToNext();
            }
        }

        //---

        private void GLS_Boss_Fight()
        {
            // The base helper adds a players-alive condition to the bystanders check that the wave
            // states use.
            if (LevHelp_HaveAllDiedExceptTheBystanders_And_PlayersAreAlive())
            {
                // Joining is blocked for this frame before the ending sequence begins.
                LevHelp_DisallowJoiningThisFrame();
                SetCurrentState_EndStates_BeginEndingShortTimeDelay();
            }
        }
        #endregion
    }
}
