/*
 * Two states of the Barger AI that hand control back and forth. The running burst charges at the
 * human target for a random one to two seconds and then requests loiter. Loiter turns to face the
 * attacker and, after a random 15 to 120 frames, requests another burst. Each state draws its
 * random duration in EnterAI, so every visit gets a fresh one.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
#endregion

namespace SkinningSample.AI
{
    public class BargerLoiter : GenericAIState
    {
        int loiterTime;

        public BargerLoiter()
            : base()
        {
            loiterTime = 0;
        }

        public override void EnterAI()
        {
            loiterTime = GenerateRandom.Integer(15, 120);
        }

        public override void UpdateAI()
        {
            // The timeout check sits inside this branch, so while there is no human target, or the
            // target is grounded, loiter never ends.
            if (AI_HaveGotHumanTargetAndNotGrounded())
            {
                AI_TurnTowardsAttacker();

                if (frameCounter > loiterTime)
                {
                    RequestStateChange(BargerAIStates.RunningBurst);
                }
            }
        }
    }

    public class BargerRunningBurst : GenericAIState
    {

        int holdBargePoseCounter;
        int leaveStateCountdown;

        public BargerRunningBurst()
            : base()
        {
            holdBargePoseCounter = 0;
            leaveStateCountdown = 0;
        }

        public override void EnterAI()
        {
            holdBargePoseCounter = 0;
            leaveStateCountdown = GenerateRandom.Integer_NumberOfFramesFromSeconds(1f, 2f);

            AudioManager.PlaySound(SoundNames.RushRunning);
        }

        public override void UpdateAI()
        {
            // This check and the countdown below can both request Loiter in the same update, but
            // the rest of the method still runs this frame.
            if (!HaveGotHumanTarget)
            {
                RequestStateChange(BargerAIStates.Loiter);
            }

            if (leaveStateCountdown > 0)
            {
                --leaveStateCountdown;
            }
            else
            {
                RequestStateChange(BargerAIStates.Loiter);
            }

            if (AI_HaveGotHumanTargetAndNotGrounded()
                && AI_IsAnyHumanPlayerWithinRange(1.5f))
            {
                // Each update within 1.5 of a human resets the hold to 15, so the attack command
                // goes out that frame and for 14 more after leaving range.
                holdBargePoseCounter = 15;
            }

            if (holdBargePoseCounter > 0)
            {
                SendAICommandMessage(AICharacterCommands.Attack, 0f);
                --holdBargePoseCounter;
            }

            SendAICommandMessage(AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency, 1f);
            // The turn rate falls as time in the state grows: 360 up to 0.25 s, 260 up to 0.5 s,
            // then 100.
            float turnSpeed = 180f;

            if (TimeInStateSeconds <= 0.25f)
            {
                turnSpeed = 360f;
            }

            else if (TimeInStateSeconds <= 0.5f)
            {
                turnSpeed = 260f;
            }

            if (TimeInStateSeconds > 0.5f)
            {
                turnSpeed = 100f;
            }

            AI_TurnTowardsAttacker(turnSpeed);
        }

    }
}
