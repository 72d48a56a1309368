/*
 * Scripts the Slumz level as a set of state handlers that GameLevelStates looks up by ID.
 * BuildLevelStates registers each handler. Initial_state sets up the level and queues the first
 * enemies. The level then alternates between states that wait for every non-bystander to die and
 * raise the camera limit, and states that wait on the camera and spawn the next wave. Waves pair
 * immediate spawns with AddCharacterToWorldAfterDeath follow-ups keyed on IDs returned by earlier
 * spawns, so a follower's key must come from a call made before it. After the last wave the boss
 * arrives, a timed speech holds characters under auto control, and winning the fight hands control
 * to the end-level states.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#region NAMESPACES

using SkinningSample.GlobalIdentifiers;
using SkinningSample.GameWorld;
using SkinningSample.HUD;
using SkinningSample.Background;

#endregion

namespace SkinningSample.GameLevelStatesFlow
{
   /// <summary>
   /// Level subclass that supplies only the state table and its handlers. The helpers it calls come
   /// from GameLevelStates: camera limits and checks (SCR_*, SCR1, SCR5, SCR_Last), the per-state
   /// timer inStateCounter, and state switching (SetCurrentState and its variants).
   /// </summary>
   public class SlumzLevelStates : GameLevelStates
   {
      /// <summary>
      /// Per-level field that ResetForLevelStartDerived sets back to 0 on every level start.
      /// </summary>
      private int timeStamp_reachedStep7;


      /// <summary>
      /// Does no setup of its own; the state table is filled in BuildLevelStates.
      /// </summary>
      public SlumzLevelStates()
      {
      }



      /// <summary>
      /// Maps each GLSLevelStateIDs value to the handler for this level, wrapped in a
      /// GameLevelStateDelegates. A state ID with no AddState call here has no handler in this
      /// class.
      /// </summary>
      protected override void BuildLevelStates() //LEVEL SPECIFIC
      {
         // Initial_state is the entry handler. It ends by switching to ST_01 without any
         // condition, so its body runs once each time the level enters InitialState.
         AddState( GLSLevelStateIDs.InitialState, new GameLevelStateDelegates( Initial_state ) );

         // The wave steps. ST_01 through ST_09 alternate between clear-checks (odd numbers) and
         // spawn steps (even numbers). ST_10 is the last spawn step and leaves through
         // SetCurrentState_Boss_Arrive instead of an ST_ ID.
         AddState( GLSLevelStateIDs.ST_01, new GameLevelStateDelegates( GLS_State_01 ) );
         AddState( GLSLevelStateIDs.ST_02, new GameLevelStateDelegates( GLS_State_02 ) );
         AddState( GLSLevelStateIDs.ST_03, new GameLevelStateDelegates( GLS_State_03 ) );
         AddState( GLSLevelStateIDs.ST_04, new GameLevelStateDelegates( GLS_State_04 ) );
         AddState( GLSLevelStateIDs.ST_05, new GameLevelStateDelegates( GLS_State_05 ) );
         AddState( GLSLevelStateIDs.ST_06, new GameLevelStateDelegates( GLS_State_06 ) );
         AddState( GLSLevelStateIDs.ST_07, new GameLevelStateDelegates( GLS_State_07 ) );
         AddState( GLSLevelStateIDs.ST_08, new GameLevelStateDelegates( GLS_State_08 ) );
         AddState( GLSLevelStateIDs.ST_09, new GameLevelStateDelegates( GLS_State_09 ) );
         AddState( GLSLevelStateIDs.ST_10, new GameLevelStateDelegates( GLS_State_10 ) );
         AddState( GLSLevelStateIDs.ST_11, new GameLevelStateDelegates( GLS_State_11 ) );
         AddState( GLSLevelStateIDs.ST_12, new GameLevelStateDelegates( GLS_State_12 ) );

         // Boss_Arrive is entered from ST_10. Boss_Arrive and Boss_Speech both leave through
         // SetCurrentState_GoToNext, so where they go is decided by that helper, not by an ID
         // named here.
         AddState( GLSLevelStateIDs.Boss_Arrive, new GameLevelStateDelegates( GLS_Boss_Arrive ) );
         AddState( GLSLevelStateIDs.Boss_Speech, new GameLevelStateDelegates( GLS_Boss_Speech ) );
         AddState( GLSLevelStateIDs.Boss_Fight, new GameLevelStateDelegates( GLS_Boss_Fight ) );

         // These four end-level handlers are not defined in this class. GLS_Boss_Fight enters this
         // sequence through SetCurrentState_EndStates_BeginEndingShortTimeDelay.
         AddState( GLSLevelStateIDs.EndLevelState_Begin, new GameLevelStateDelegates( GLS_EndLevelStates_ShortTimeDelay ) );
         AddState( GLSLevelStateIDs.EndLevelState_FadeAndScoring, new GameLevelStateDelegates( GLS_EndLevelStates_FadeOutAndScoring ) );
         AddState( GLSLevelStateIDs.EndLevelState_FinisedScoring_OnToNextLevel, new GameLevelStateDelegates( GLS_EndLevelStates_FinisedScoring_OnToNextLevel ) );
         AddState( GLSLevelStateIDs.DummyEnd, new GameLevelStateDelegates( GLS_DummyEnd ) );
      }

      /// <summary>
      /// Level-specific reset hook. timeStamp_reachedStep7 is the only field this class declares,
      /// so it is the only one reset here.
      /// </summary>
      protected override void ResetForLevelStartDerived()
      {
         timeStamp_reachedStep7 = 0; //LEVEL SPECIFIC
      }


      /// <summary>
      /// Sets up a fresh level: shared state, background at SCR1, level music, stage-start text,
      /// player positions and energy, and a camera limit of 0. It then queues the opening Leroys
      /// before handing off to ST_01.
      /// </summary>
      void Initial_state()
      {
         LevHelp_ResetManyDifferentAndVariedStatesForNewLevel();
         World.BG.ResetForLevelStart( SCR1 );
         this.LevHelp_StartMusicForLevelStart( MusicNames.Slumz );
         HUDManager.StartDrawingStageStartText( BackgroundName.DaSlumz );
         this.LevHelp_SetPlayerPositionsAndRelenishEnergyForStart();
         // 0 is the first step of a limit ladder. Each cleared wave raises the limit by 0.8: 0.8,
         // then 1.6, 2.4, 3.2 and 4.
         SCR_SetCameraNotPastScreen( 0f ); //no screens in past position that trigger at start
         //{
         int dummyEnemy_R = World.LevelEvents.AddCharacterToWorld(
                                 CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                 CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                 GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                 PickupItemType.NotSet,
                                 WorldCharacterSpecialProperty.NotSet,
                                 SideSpawnedFrom.Right,
                                 0f,
                                 0.5f );
         // The dummyEnemy_R ID makes this left-side Leroy wait for the first right-side Leroy to
         // die. Its own returned ID then gates the third spawn. Traced: a right Leroy appears,
         // after its death a left Leroy, and after that one's death another right Leroy.
         int dummyEnemy_L = World.LevelEvents.AddCharacterToWorldAfterDeath(
                                 CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                 CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                 dummyEnemy_R,
                                 GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                 PickupItemType.NotSet,
                                 WorldCharacterSpecialProperty.NotSet,
                                 SideSpawnedFrom.Left,
                                 0f,
                                 0.5f );
         // The return value is dropped because no later call chains off this third Leroy.
         World.LevelEvents.AddCharacterToWorldAfterDeath(
                                 CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                 CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                 dummyEnemy_L,
                                 GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                 PickupItemType.NotSet,
                                 WorldCharacterSpecialProperty.NotSet,
                                 SideSpawnedFrom.Right,
                                 0f,
                                 0.5f );
         //}
         SetCurrentState( GLSLevelStateIDs.ST_01 );
      }

      /// <summary>
      /// Each call returns without effect until HaveAllDiedExceptTheBystanders is true. That is why
      /// the handler must be called repeatedly while ST_01 is current.
      /// </summary>
      void GLS_State_01()
      {
         if( World.LevelEvents.HaveAllDiedExceptTheBystanders() )
         {
            // The new limit of 0.8 lies beyond the 0.4 that ST_02 waits for, so this call must
            // come before or with the state change. Leaving the limit at 0 would keep ST_02's
            // camera check below its threshold.
            SCR_SetCameraNotPastScreen( 0.8f );
            // This step advances with GoToNext. The later clear-checks name their target ID
            // explicitly.
            SetCurrentState_GoToNext();
         }
      }

      void GLS_State_02()
      {
         // Spawns once the camera has passed screen 0.4. The switch to ST_03 happens in the same
         // call, which keeps the wave from being added again on every later call while the
         // condition still holds.
         if( SCR_HasCameraPastScreen( 0.4f ) )
         {
            //at kick to get into this state -> spawn 4
            int dummyEnemy_R = World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    1f,
                                    0.5f );
            // Two immediate spawns, one from each side. Their returned IDs key the two follow-ups
            // below, so ST_02 adds four characters in all.
            int dummyEnemy_kick_L = World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy_Kick, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Left,
                                    1f,
                                    0.5f );
            // This follows dummyEnemy_R but enters from the Left. The replacement for the
            // right-side Leroy comes from the opposite side.
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    dummyEnemy_R,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Left,
                                    1f,
                                    0.5f );
            // This follows the left-side kick enemy and enters from the Right, mirroring the
            // follow-up above.
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.Leroy_Kick, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    dummyEnemy_kick_L,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    1f,
                                    0.5f );
            // The switch comes last so every spawn above is made in this one call. ST_03 then
            // waits for all four to die.
            SetCurrentState( GLSLevelStateIDs.ST_03 );
         }
      }

      /// <summary>
      /// Same clear-check as ST_01, this time raising the limit to 1.6.
      /// </summary>
      void GLS_State_03()
      {
         if( World.LevelEvents.HaveAllDiedExceptTheBystanders() )
         {
            // Here the state is set before the limit, the reverse of ST_01. Both run in this call,
            // so by the time ST_04 is called the limit is 1.6, beyond the 0.9 it checks.
            SetCurrentState( GLSLevelStateIDs.ST_04 );
            SCR_SetCameraNotPastScreen( 1.6f );
         }
      }

      void GLS_State_04()
      {
         // Adds the third wave once the camera passes screen 0.9. It has three immediate enemies,
         // three follow-ups and two bystanders, and switches to ST_05 in the same call.
         if( SCR_HasCameraPastScreen( 0.9f ) )
         {
            // In this overload the side is followed by two unlabelled floats. Across the three
            // immediate spawns the second float varies (0.25, 0.5, 0.75) while the first stays 1.
            int dummyEnemy_kick_R = World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy_Kick, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    1f,
                                    0.25f );
            int dummyEnemy_R_l = World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Left,
                                    1f,
                                    0.5f );
            int dummyEnemy_jumpkick_L_r = World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy_JumpJick, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    1f,
                                    0.75f );
            // Each follow-up is keyed on one of the three IDs above: kick_R leads to a left Leroy,
            // R_l to a right Leroy, and jumpkick_L_r to a right Leroy. Reordering these calls
            // before the spawns that produce their keys would not compile, since the IDs are
            // locals.
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    dummyEnemy_kick_R,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Left,
                                    1f,
                                    0.15f );
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    dummyEnemy_R_l,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    1f,
                                    0.5f );
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    dummyEnemy_jumpkick_L_r,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    1f,
                                    0.65f );
            {
               //these are here to give a little feel to the back area (and maybe show the player some of the fg)
               float xFocus = 20f;
               // Gap on X between the two bystanders, giving positions 20 and 20.9.
               float xSpread_Initial = 0.9f;
               // ySpread goes into the Vector3's third component; the second component is passed
               // as 0.
               float ySpread = 0.05f;
               // Uses the other AddCharacterToWorld overload: an explicit Vector3 and one trailing
               // float instead of a side and two floats. IsBystander marks both Geoffreys as the
               // characters the clear-check by its name leaves out. Each Geoffrey gets a different
               // dialog special property.
               World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Geoffrey, //&nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, // relatesCharID,
                                    GameLevelEventSpecialProperty.IsBystander, //specialProperties,
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.LeroyTalk_L1_Dialog1, //specialRequiredIndex,
                                    new Vector3( xFocus, 0, ySpread ), //xyzPosition
                                    0f );//fTriggerCheckAddedSpacer )
               World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Geoffrey, //&nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, // relatesCharID,
                                    GameLevelEventSpecialProperty.IsBystander, //specialProperties,
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.LeroyTalk_L1_Dialog2, //specialRequiredIndex,
                                    new Vector3( xFocus + xSpread_Initial, 0, ySpread ), //xyzPosition
                                    0f );//fTriggerCheckAddedSpacer )
            }
            // Switching here keeps the eight characters above to a single addition.
            SetCurrentState( GLSLevelStateIDs.ST_05 );
         }
      }

      /// <summary>
      /// Clear-check after the third wave; it raises the limit to 2.4.
      /// </summary>
      void GLS_State_05()
      {
         if( World.LevelEvents.HaveAllDiedExceptTheBystanders() )
         {
            SetCurrentState( GLSLevelStateIDs.ST_06 );
            SCR_SetCameraNotPastScreen( 2.4f );
         }
      }

      void GLS_State_06()
      {
         // Same spawn-then-switch shape as ST_04. Because the condition is negated, the wave is
         // added on the first call in which SCR_HasCameraPastScreen(2f) returns false.
         if( !SCR_HasCameraPastScreen( 2f ) )
         {
            //spawn 6
            int dummyEnemy_kick_R = World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy_Kick, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.PowerPill, //PickupItemType itemInside,
                                    WorldCharacterSpecialProperty.NotSet, //WorldCharacterSpecialProperty specialRequiredIndex,
                                    SideSpawnedFrom.Right,
                                    1f,
                                    0.25f );
            // This Leroy and dummyEnemy_L_l pass 3 as the first float, where the other immediate
            // spawns here pass 1. The PowerPill is carried by dummyEnemy_kick_R above.
            int dummyEnemy_R = World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    3f,
                                    0.5f );
            int dummyEnemy_jumpkick_L = World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy_JumpJick, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Left,
                                    1f,
                                    0.75f );
            // The fourth immediate spawn. Every ID kept in this step keys exactly one follow-up
            // below.
            int dummyEnemy_L_l = World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Left,
                                    3f,
                                    0.25f );
            // Four follow-ups, one per immediate spawn, so this step makes eight
            // AddCharacterToWorld or AddCharacterToWorldAfterDeath calls in total.
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    dummyEnemy_kick_R,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Left,
                                    1f,
                                    0.15f );
            // The follower of dummyEnemy_R here is Woman_Yolanda, not a Leroy. It still enters
            // from the Right like its predecessor.
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.Woman_Yolanda, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    dummyEnemy_R,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    1f,
                                    0.5f );
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    dummyEnemy_jumpkick_L,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    1f,
                                    0.65f );
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    dummyEnemy_L_l,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Left,
                                    1f,
                                    0.15f );
            // Leaves for ST_07 in the same call so the wave is not queued twice.
            SetCurrentState( GLSLevelStateIDs.ST_07 );
         }
      }

      /// <summary>
      /// Clear-check after the fourth wave; it raises the limit to 3.2.
      /// </summary>
      void GLS_State_07()
      {
         if( World.LevelEvents.HaveAllDiedExceptTheBystanders() )
         {
            SetCurrentState( GLSLevelStateIDs.ST_08 );
            SCR_SetCameraNotPastScreen( 3.2f );
         }
      }

      void GLS_State_08()
      {
         // Same negated camera check as ST_06, here against screen 2.8, followed by three
         // immediate spawns and five follow-ups.
         if( !SCR_HasCameraPastScreen( 2.8f ) )
         {
            //spawn 8
            int dummyEnemy_R = World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    1f,
                                    0.5f );
            // The left kick enemy carries a Chicken pickup.
            int dummyEnemy_kick_L = World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy_Kick, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.Chicken, //PickupItemType itemInside,
                                    WorldCharacterSpecialProperty.NotSet, //WorldCharacterSpecialProperty specialRequiredIndex,
                                    SideSpawnedFrom.Left,
                                    1f,
                                    0.5f );
            // This spawn uses a first float of 5 and a second of 0.8, the largest pair in this
            // step. Its ID keys two follow-ups.
            int dummyEnemy_jumpkick_R_r = World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy_JumpJick, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    5f,
                                    0.8f );
            // dummyEnemy_R keys two follow-ups: a Barger carrying a PowerPill from the Left, and a
            // Leroy from the Right. One ID can gate more than one character.
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.Barger, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    dummyEnemy_R,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.PowerPill, //PickupItemType itemInside,
                                    WorldCharacterSpecialProperty.NotSet, //WorldCharacterSpecialProperty specialRequiredIndex,
                                    SideSpawnedFrom.Left,
                                    1f,
                                    0.15f );
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    dummyEnemy_R,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    1f,
                                    0.5f );
            // The only follow-up keyed on dummyEnemy_kick_L; it enters from the side opposite its
            // predecessor.
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    dummyEnemy_kick_L,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    1f,
                                    0.65f );
            // dummyEnemy_jumpkick_R_r also keys two follow-ups, this jump-kick Leroy from the
            // Right and a plain Leroy from the Left. That gives five queued characters against
            // three immediate ones.
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.Leroy_JumpJick, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    dummyEnemy_jumpkick_R_r,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    1f,
                                    0.65f );
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    dummyEnemy_jumpkick_R_r,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Left,
                                    1f,
                                    0.15f );
            // Switching last keeps all eight calls above in one pass.
            SetCurrentState( GLSLevelStateIDs.ST_09 );
         }
      }

      /// <summary>
      /// Last wave clear-check. The limit of 4 follows the 0.8 step from 3.2.
      /// </summary>
      void GLS_State_09()
      {
         if( World.LevelEvents.HaveAllDiedExceptTheBystanders() )
         {
            SetCurrentState( GLSLevelStateIDs.ST_10 );
            // 4 lies beyond the 3.8 that ST_10 checks.
            SCR_SetCameraNotPastScreen( 4f );
         }
      }

      void GLS_State_10()
      {
         // Final wave, using the same negated check against screen 3.8. It ends by moving to the
         // boss states instead of another ST_ step.
         if( !SCR_HasCameraPastScreen( 3.8f ) )
         {
            //spawn 10
            int dummyEnemy_kick_R = World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.GoldBar, //PickupItemType itemInside,
                                    WorldCharacterSpecialProperty.NotSet, //WorldCharacterSpecialProperty specialRequiredIndex,
                                    SideSpawnedFrom.Right,
                                    1f,
                                    0.5f );
            // Only this kick enemy and dummyEnemy_kick_R above keep their IDs. dummyEnemy_kick_R
            // holds a plain Leroy that carries a GoldBar.
            int dummyEnemy_kick_L = World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy_Kick, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Left,
                                    1f,
                                    0.5f );
            // The result is dropped here and in the next two calls, because no follow-up is keyed
            // on these three spawns.
            World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy_JumpJick, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    3f,
                                    0.8f );
            World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Left,
                                    3f,
                                    0.8f );
            World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy_JumpJick, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    5f,
                                    0.1f );
            // Two follow-ups, each entering from the side opposite its predecessor, for seven
            // characters in this wave.
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    dummyEnemy_kick_R,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Left,
                                    1f,
                                    0.15f );
            World.LevelEvents.AddCharacterToWorldAfterDeath(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    dummyEnemy_kick_L,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    1f,
                                    0.5f );
            // No camera limit is raised after this wave. Boss_Arrive instead checks the camera
            // against SCR5 itself.
            SetCurrentState_Boss_Arrive();
         }
      }

      void GLS_State_11()
      {
      }

      /// <summary>
      /// Both conditions must hold in the same call: the last wave cleared and the camera close to
      /// passing SCR5. Clearing the wave early still waits for the camera.
      /// </summary>
      void GLS_Boss_Arrive()
      {
         if( World.LevelEvents.HaveAllDiedExceptTheBystanders() &&
             World.BG.IsCameraCloseToPassingPosition( SCR5 ) )
         {
            // Limit and move target are both set to SCR_Last, so the camera is driven to that
            // position and kept from going past it.
            World.BG.SetCameraNotPastPosition( SCR_Last );
            World.BG.SetCameraMoveToPosition( SCR_Last );
            // Level music is stopped before the boss track starts, so the two do not play
            // together.
            AudioManager.StopAllLevelMusic();
            AudioManager.PlayMusic( MusicNames.BossMusic );
            // The boss gets the fixed ID CharacterWorldIDs.Lv1_Boss instead of AutoGenerate. It is
            // placed with the position overload at (57.5, 0, 2.2) and carries RobotBoss1_Dialog as
            // its special property.
            World.LevelEvents.AddCharacterToWorld(
                              CharacterNames.RobotLev1,
                              CharacterWorldIDs.Lv1_Boss, //missionCharID,
                              GameLevelEventSpecialProperty.NoFlagsSet,
                              PickupItemType.NotSet,
                              WorldCharacterSpecialProperty.RobotBoss1_Dialog,
                              new Vector3( 57.5f, 0f, 2.2f ), //xyzPosition
                              4.712389f );
            // Leaves after one call, so the boss is added once.
            SetCurrentState_GoToNext();
         }
      }

      /// <summary>
      /// Every call while this state is current re-applies the two control points, turns auto
      /// control on and pauses characters. Only once inStateCounter passes 18.5 does the same call
      /// undo them and release the next enemies.
      /// </summary>
      void GLS_Boss_Speech()
      {
         // Both points share X at SCR_LastScreenCharacterStandPoint and differ only in Z, 1.5 and
         // 3.
         Vector3 p1 = new Vector3( SCR_LastScreenCharacterStandPoint, 0f, 1.5f );
         Vector3 p2 = new Vector3( SCR_LastScreenCharacterStandPoint, 0f, 3f );
         World.LevelEvents.SetAutoControlPoints( p1, p2 );
         World.LevelEvents.SetAutoControlState( true );
         World.SetPauseState( PauseState.Pause_Characters );
         // On the call where this turns true, the pause and auto control set just above are
         // reversed before the call ends, so characters resume in that same call.
         if( inStateCounter.IsPastTime( 18.5f ) )
         {
            // Auto control is switched off before unpausing, so characters are released without
            // the control points still applied.
            World.LevelEvents.SetAutoControlState( false );
            World.SetPauseState( PauseState.UnPause_Characters );
            //spawn 12, etc.
            int dummyEnemy_L_last = World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.Chicken, //PickupItemType itemInside,
                                    WorldCharacterSpecialProperty.NotSet, //WorldCharacterSpecialProperty specialRequiredIndex,
                                    SideSpawnedFrom.Left,
                                    1f,
                                    0.2f );
            // Three Leroys, none of them chained: the Chicken carrier above from the Left, then
            // this one from the Left and one from the Right, with first floats 8 and 5.
            World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Left,
                                    8f,
                                    0.8f );
            World.LevelEvents.AddCharacterToWorld(
                                    CharacterNames.Leroy, //ref CharacterNames nameOfChar,
                                    CharacterWorldIDs.AutoGenerate, //int missionCharID,
                                    GameLevelEventSpecialProperty.NoFlagsSet, //SpecialProps specialProperties, //Normal, BelongsToPlayer1, IsNotAlive, PlayerHere, ...
                                    PickupItemType.NotSet,
                                    WorldCharacterSpecialProperty.NotSet,
                                    SideSpawnedFrom.Right,
                                    5f,
                                    0.8f );
            // Exits with GoToNext. In BuildLevelStates, Boss_Fight is registered right after
            // Boss_Speech.
            SetCurrentState_GoToNext();
         }
      }

      /// <summary>
      /// The level ends only when the helper finds every non-bystander dead and the players alive.
      /// That covers the boss and the three Leroys added when the speech ends.
      /// </summary>
      void GLS_Boss_Fight()
      {
         if( LevHelp_HaveAllDiedExceptTheBystanders_And_PlayersAreAlive() )
         {
            LevHelp_DisallowJoiningThisFrame(); //can't play stage again
            // Joining is disallowed first, on the same call in which the end-level sequence
            // begins.
            SetCurrentState_EndStates_BeginEndingShortTimeDelay();
         }
      }

      void GLS_State_12()
      {
      }
   }
}
