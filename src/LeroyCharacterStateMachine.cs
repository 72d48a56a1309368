/*
 * Move-state machine for the Leroy character that registers twelve states keyed by their
 * LeroyCharacterStates values cast to int. It picks the starting state from the parent
 * controller's special property. Characters tagged with one of four Leroy talk properties start in
 * the bystander dialog state, and every other Leroy starts in walk-and-stance. The constructor and
 * RefreshAllToStartUp make the same choice and both zero gameData, so a refresh to start-up begins
 * like a fresh build.
 */
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using SkinningSample.GameWorld;
using SkinningSample.Collision;
using SkinningSample.HUD;

namespace SkinningSample
{
    /// <summary>
    /// Leroy Character state machine holds the Leroy States
    /// </summary>
    class LeroyCharacterStateMachine : CharacterMovesMachine
    {
        // int for user defined game data
        // used by bystanders dialog box
        public int gameData;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Parent CharacterController holding this state machine</param>
        public LeroyCharacterStateMachine(CharacterController parent) : base(parent)
        {
            // Zeroed here and again in RefreshAllToStartUp, so the dialog box's value does not
            // carry over a restart.
            gameData = 0;

            // C# runs the base(parent) constructor before this body, and this check reads
            // parentCharacterController.
            if (HasDialogTalk_WorldCharacterSpecialProperty() == true)
            {
                base.RequestStateChange((int)LeroyCharacterStates.BystanderDialog1);
            }
            else
            {
                base.RequestStateChange((int)LeroyCharacterStates.WalkAndStance);
            }
        }

        /// <summary>
        /// Must stay in step with the constructor's start-state choice, or a refreshed Leroy would
        /// begin differently from a new one.
        /// </summary>
        public override void RefreshAllToStartUp()
        {
            gameData = 0;

            if (HasDialogTalk_WorldCharacterSpecialProperty() == true)
            {
                base.RequestStateChange((int)LeroyCharacterStates.BystanderDialog1);
            }
            else
            {
                base.RequestStateChange((int)LeroyCharacterStates.WalkAndStance);
            }
        }

        public bool HasDialogTalk_WorldCharacterSpecialProperty()
        {
            WorldCharacterSpecialProperty special_property = this.parentCharacterController.specialCharacterProperty;
            // True only for the four LeroyTalk values, two on L1 and two on L2; any other special
            // property returns false.
            if (special_property == WorldCharacterSpecialProperty.LeroyTalk_L1_Dialog1
                || special_property == WorldCharacterSpecialProperty.LeroyTalk_L1_Dialog2
                || special_property == WorldCharacterSpecialProperty.LeroyTalk_L2_Dialog3
                || special_property == WorldCharacterSpecialProperty.LeroyTalk_L2_Dialog4)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Build State machine using local configuation
        /// </summary>
        protected override void BuildDerivedStateMachine()
        {
            // Each state gets its own instance, and the int keys must match those passed to
            // RequestStateChange by the constructor and the states.
            AddState((int)LeroyCharacterStates.WalkAndStance, new LeroyWalkAndStanceState());
            AddState((int)LeroyCharacterStates.Punch, new LeroyPunchState());
            AddState((int)LeroyCharacterStates.Jump, new LeroyJumpState());
            AddState((int)LeroyCharacterStates.KnockBack, new LeroyKnockBackState());
            AddState((int)LeroyCharacterStates.KnockDown, new LeroyKnockDownState());
            AddState((int)LeroyCharacterStates.Grabbed, new LeroyGrabbedState());
            AddState((int)LeroyCharacterStates.Grounded, new LeroyGroundedState());
            AddState((int)LeroyCharacterStates.GetUp, new LeroyGetUpState());
            AddState((int)LeroyCharacterStates.KnockedDead, new LeroyKnockedDeadState());
            AddState((int)LeroyCharacterStates.BystanderDialog1, new LeroyBystanderDialog1State());
            AddState((int)LeroyCharacterStates.Kick, new LeroyKickState());
            AddState((int)LeroyCharacterStates.JumpKick, new LeroyJumpKickState());
        }
    }
}
