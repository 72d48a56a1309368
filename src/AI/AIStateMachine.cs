using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using SkinningSample.GameWorld;

using Microsoft.Xna.Framework;


namespace SkinningSample.AI
{
    /// <summary>
    /// Base AI machine that keeps track of which of the two human players to chase and can jump to
    /// a set state whenever the target changes.
    /// </summary>
    public abstract class AIStateMachine : FSMFiniteStateMachine
    {
        // ==<  Variables  >==

        protected CharacterController characterInChargeOf;

        // We keep track of the default major state change (this state changes us to a major state, for example an run away state which contains both a turn away and a run state)
        // The identifier here makes the machine go to the default state which finds a new target.
        // This is so that all derived machines don't manually need to set to a default state, where we would also want the update target stuff.
        int  defaultHumanTargetChangedState;


        // State machine only concerns itself with the state machine target
        // That is it needs to have a target -> which target we should target.
        bool haveGotTarget;

        // State machine can have got current target, and change target
        public bool HaveGotHumanTarget { get { return haveGotTarget; } }


        // State machine target can change at that point in time.. but might not.
        bool haveChangedTarget;
        /// <summary>
        /// Only true during the update in which the target changed; it is cleared at the start of
        /// every UpdateTargetInfo.
        /// </summary>
        public bool HaveChangedTarget { get { return haveChangedTarget; } }

        // State machine target:
        // - Tracking 1
        // Update all targets (in theory going through each turn) to see if they are alive any more, inactive or not etc.
        // Update to see if any targets have died
        // - Tracking 2:
        // This state machine decides what target to have, and sitckes to them until they are dead/inactive. But, there is a chance they might change target.
        // - Output: 
        // If haveGotTarget = true then deal with that
        // Else no current target


        PlayerNumber humanTarget;
        public PlayerNumber HumanTarget { get { return humanTarget; } }



        protected abstract void RefreshAllToStartUp();


        // ==<  Derivers  >==

        public AIStateMachine()
        {
            characterInChargeOf = null;

            haveGotTarget = false;
            haveChangedTarget = false;
            // PlayerOne is only a placeholder; it counts only while HaveGotHumanTarget is true.
            humanTarget = PlayerNumber.PlayerOne;

            defaultHumanTargetChangedState = (int)FSMStates_Default.NoState;
        }


        // General Refresh
        public void Refresh()
        {
            // Reset state constructions
            haveGotTarget = false;
            // Refresh brings back the constructor values, including clearing any default
            // target-changed state.
            haveChangedTarget = false;
            humanTarget = PlayerNumber.PlayerOne;

            defaultHumanTargetChangedState = (int)FSMStates_Default.NoState;

            // Reset all states back to the start
            base.ResetToNoStateSet();
            // Runs after the reset so derived machines can request their start state from a clean
            // machine.
            RefreshAllToStartUp();
        }


        protected void SetToDefaultState()
        {
        }


        // Get/set
        public void SetTheCharacterWeHaveChargeOf(CharacterController character)
        {
            characterInChargeOf = character;
        }

        public CharacterController GetTheCharacterWeHaveChargeOf()
        {
            return characterInChargeOf;
        }



        // Updaters game target information
        // Update function to update target stuff relating to human type player.
        public void UpdateTargetInfo()
        {
            // The changed flag is cleared first so it only ever shows a change made in this call.
            haveChangedTarget = false;

            if (haveGotTarget)
            {
                // Going for player 1..  
                if (PlayerNumber.PlayerOne == humanTarget)
                {
                    // Lost our target -> moved to the other.
                    if (World.IsPlayerAliveAndPlaying(PlayerNumber.PlayerOne) == false)
                    {
                        // A dead or inactive target hands over to the other player if that player
                        // is playing; otherwise the target is dropped.
                        if (World.IsPlayerAliveAndPlaying(PlayerNumber.PlayerTwo) == true)
                        {
                            haveGotTarget = true;
                            haveChangedTarget = true;
                            humanTarget = PlayerNumber.PlayerTwo;
                        }
                        else
                        {
                            // Just lost both
                            haveGotTarget = false;
                            // Losing both players still counts as a change, so the default
                            // target-changed state is requested.
                            haveChangedTarget = true;
                        }
                    }
                    // We are still up and running...  have a chance to switch targets and we are done
                    else
                    {
                        GotCurrentHumanTarget_TryToChangeTarget();
                    }
                }
                // Going for player 2....
                else if (humanTarget == PlayerNumber.PlayerTwo)
                {
                    // Lost our target -> moved to the other.
                    if (World.IsPlayerAliveAndPlaying(PlayerNumber.PlayerTwo) == false)
                    {
                        if (World.IsPlayerAliveAndPlaying(PlayerNumber.PlayerOne) == true)
                        {
                            haveGotTarget = true;
                            haveChangedTarget = true;
                            humanTarget = PlayerNumber.PlayerOne;
                        }
                        else
                        {
                            // Just lost both
                            haveGotTarget = false;
                            haveChangedTarget = true;
                        }
                    }
                    // We are still up and running...  have a chance to switch targets and we are done
                    else
                    {
                        GotCurrentHumanTarget_TryToChangeTarget();
                    }
                }
                    
            }
            // No current target.
            else
            {
                // With no target, a random playing player is picked; if neither is playing nothing
                // changes.
                NoCurrentTargetSet_RandomlyPickTarget();
            }
        }

        // Randomly pick a target if there is no target set in the first place
        void NoCurrentTargetSet_RandomlyPickTarget()
        {
            // Firstly work out who to go for..
            PlayerNumber playFirstChance;
            PlayerNumber playSecondChance;

            // Either player is tried first with even odds, so both are chased about equally.
            if (GenerateRandom.Chance_OneOutOf(2))
            {
                playFirstChance = PlayerNumber.PlayerOne;
                playSecondChance = PlayerNumber.PlayerTwo;
            }
            else
            {
                playFirstChance = PlayerNumber.PlayerTwo;
                playSecondChance = PlayerNumber.PlayerOne;
            }

            // Check the first chosen option to set
            if (World.IsPlayerAliveAndPlaying(playFirstChance) == true)
            {
                haveGotTarget = true;
                haveChangedTarget = true;
                humanTarget = playFirstChance;
            }
            else if (World.IsPlayerAliveAndPlaying(playSecondChance) == true)
            {
                haveGotTarget = true;
                haveChangedTarget = true;
                humanTarget = playSecondChance;
            }
            // Both are dead, stay dead.
            else
            {
                haveGotTarget = false;
                // Having no target and still none is not a change, so no state change follows.
                haveChangedTarget = false;
            }
        }

        void GotCurrentHumanTarget_TryToChangeTarget()
        {
            // Have a chance to switch targets
            if (GenerateRandom.ChancePerSecond_OneOutOf(5))
            {
                // Check to make sure we can swap...
                PlayerNumber otherPlayer = GetOtherPlayer(humanTarget);

                if (World.IsPlayerAliveAndPlaying(otherPlayer))
                {
                    haveGotTarget = true;
                    haveChangedTarget = true;
                    humanTarget = otherPlayer;
                }
            }
        }


        PlayerNumber GetOtherPlayer(PlayerNumber play_side)
        {
            if (play_side == PlayerNumber.PlayerOne)
                return PlayerNumber.PlayerTwo;
            else if (play_side == PlayerNumber.PlayerTwo)
                return PlayerNumber.PlayerOne;

            // Any other value falls back to PlayerOne.
            return PlayerNumber.PlayerOne;

        }

        // Predominantly just for when the other player starts the game after we have.
        public void ChangeHumanTarget()
        {
            // Does nothing without a current target or when the other player is not playing.
            if (haveGotTarget)
            {
                // Check to make sure we can swap...
                PlayerNumber otherPlayer = GetOtherPlayer(humanTarget);

                if (World.IsPlayerAliveAndPlaying(otherPlayer))
                {
                    haveGotTarget = true;
                    haveChangedTarget = true;
                    humanTarget = otherPlayer;
                }
            }
        }






        // Deriver for how to update our fsm.
        public sealed override void HackForAIMachine_UpdateHumanTargetInfo()
        {
            UpdateTargetInfo();

            // A state is only requested when the target changed in this update.
            if (haveChangedTarget)
            {
                ChangeToDefaultHumanTargetChangedStateIfNeeded();
            }
        }


        // For derived class to remove if needed.
        // If we have changed target move to the default state (often it will be moving into a big move state)
        void ChangeToDefaultHumanTargetChangedStateIfNeeded()
        {
            // NoState means no default state has been set, so a target change requests nothing.
            if (defaultHumanTargetChangedState != (int)FSMStates_Default.NoState)
            {
                RequestStateChange(defaultHumanTargetChangedState);
            }
        }


        // Abstract state change..  use of NoState implies no change..  This will happen by default anyway.
        public void SetDefaultHumanTargetChangedState_NotNecessary(int stateId)
        {
            // Passing NoState turns the target-changed state change off.
            defaultHumanTargetChangedState = stateId;
        }
    }
}
