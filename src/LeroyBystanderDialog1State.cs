/*
 * Keeps a bystander standing in a frozen idle pose and plays one of two scripted speech-bubble
 * sequences, chosen by the character's special property and timed off a looping counter. Update
 * handles collision messages, runs the script for the current counter time, sets the pose and walk
 * collision clip, then advances and wraps the counter. CheckTransition sends the bystander to
 * WalkAndStance once a bystander on this level has been hit. Exit passes the current level name to
 * the level events' hit-bystander handler.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SkinningSample.Background;
using SkinningSample.GameWorld;

using EddsXNAPatternsV2;

namespace SkinningSample
{
    class LeroyBystanderDialog1State : LeroyCharacterState
    {
        /// <summary>
        /// TM_SPInt is the spacing between script slots in counter time, and TM_SPLen is the length
        /// passed for each bubble. A bubble lasts 2.8 against a 3.0 slot spacing.
        /// </summary>
        private const float TM_SPInt = 3.0f;
        private const float TM_SPLen = 2.8f;

        private FrameTimeline moveTimeline;
        private CounterTimer dialog_counter;

        public LeroyBystanderDialog1State()
            : base()
        {
            moveTimeline = new FrameTimeline(30);
            dialog_counter = new CounterTimer(true);
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            this.dialog_counter.RestartFromBeginning();
        }



        public override void Enter()
        {
            // Turns to a fixed direction, then restarts the counter so the script starts from its
            // first cue on each entry.
            this.Nav_TurnToDirection(0);
            Reset();
        }

        public override void Exit()
        {
            BackgroundName name = this.GetCurrentGameLevelName();

            if (name != BackgroundName.DaSlumz)
            {
            }

            // Runs on every exit, whatever the level name.
            World.LevelEvents.EventProcess_HitBystander(name);
        }

        public override void CheckTransition()
        {
            if (this.HaveFellowBystandersBeenHitOnThisLevel())
            {
                this.RequestStateChange((int)LeroyCharacterStates.WalkAndStance);
            }
        }

        public override void Update()
        {
            bool collision = this.UniversalCollisionMessagesDispatcher_General(4, 3);


            LeroyCharacterController charcontroller = this.GetLeroyCharacterController();


            // The script reads the counter before this frame's counter update at the end of
            // Update, so it acts on the time reached by the previous frame.
            this.DispatchToDialogSciptFunctions();


            // The pose is frozen at 0.55 of the idle clip; nothing here scrubs it over time.
            charcontroller.BystanderIdle1.timeline.MoveToPosition(0.55f);
            charcontroller.animModelController.BlendAnimClipsOverwrite(charcontroller.BystanderIdle1);

            charcontroller.WalkCollisionClip.timeline.MoveToFrame(0);
            charcontroller.SetCurrentCollisionClip(charcontroller.WalkCollisionClip);


            moveTimeline.Update();



            this.UpdateDialogCounterAndCycle();
        }

        /// <summary>
        /// Only the two dialog properties have scripts. With any other property, including NotSet,
        /// the bystander stands silent.
        /// </summary>
        private void DispatchToDialogSciptFunctions()
        {
            if (this.IsWorldCharacterSpecialPropertySet(WorldCharacterSpecialProperty.LeroyTalk_L1_Dialog1))
            {
                this.Level_01_Dialog_01();
            }
            else if (this.IsWorldCharacterSpecialPropertySet(WorldCharacterSpecialProperty.LeroyTalk_L1_Dialog2))
            {
                this.Level_01_Dialog_02();
            }
        }

        private void UpdateDialogCounterAndCycle()
        {
            dialog_counter.Update();
            // The loop period is 3.0 × (3.0 + 23.0) = 78. The last cue in either script is at 72,
            // so both scripts finish before the counter restarts.
            if (dialog_counter.IsPastTime(TM_SPInt * (TM_SPInt+ 23.0f)))
            {
                dialog_counter.RestartFromBeginning();
            }
        }

        private void Level_01_Dialog_01()
        {
            // With o = -3, cue k fires at 3 × (k − 1): k = 2 fires at 3, and k = 23 fires at 66.
            float o = -TM_SPInt;

            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (2f)))
            {
                this.AddSpeechBubble("Lovely day", TM_SPLen);
            }
            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (4f)))
            {
                this.AddSpeechBubble("I love to relax here", TM_SPLen);
            }
            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (6f)))
            {
                this.AddSpeechBubble("Yes the people, the shops,\nthe giant head in the sky", TM_SPLen);
            }
            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (10f)))
            {
                this.AddSpeechBubble("The buses are always\nlate", TM_SPLen);
            }
            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (14f)))
            {
                this.AddSpeechBubble("Wonder who\nthis guy is?", TM_SPLen);
            }
            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (16f)))
            {
                this.AddSpeechBubble("I like his\nshoes!", TM_SPLen);
            }
            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (19f)))
            {
                this.AddSpeechBubble("He getting too\nclose, I am scared!", TM_SPLen);
            }
            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (20f)))
            {
                this.AddSpeechBubble("Hey clive will\nyou protect me", TM_SPLen);
            }
            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (23f)))
            {
                this.AddSpeechBubble("People look the\nsame around here?", TM_SPLen);
            }
            
        }
        private void Level_01_Dialog_02()
        {
            // These cues land at 6, 12, 18, 30, 42, 48, 60, 69 and 72, between Dialog_01's times
            // of 3, 9, 15, 27, 39, 45, 54, 57 and 66. When both counters run in step, the two
            // bystanders alternate lines like a conversation.
            float o = -TM_SPInt;

            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (3.0f)))
            {
                this.AddSpeechBubble("Hmmm Yes, most\nwonderful", TM_SPLen);
            }
            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (5.0f)))
            {
                this.AddSpeechBubble("Yes this spot\nis very scenic", TM_SPLen);
            }
            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (7.0f)))
            {
                this.AddSpeechBubble("Hmmm, you know it\nhas always been there", TM_SPLen);
            }
            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (11.0f)))
            {
                this.AddSpeechBubble("Yes the service\n is terrible", TM_SPLen);
            }
            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (15.0f)))
            {
                this.AddSpeechBubble("Don't know", TM_SPLen);
            }
            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (17.0f)))
            {
                this.AddSpeechBubble("Yeah", TM_SPLen);
            }
            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (21.0f)))
            {
                this.AddSpeechBubble("I'm not Clive", TM_SPLen);
            }
            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (24.0f)))
            {
                this.AddSpeechBubble("I suppose", TM_SPLen);
            }
            if (this.dialog_counter.IsAtTime(o + TM_SPInt * (25.0f)))
            {
                this.AddSpeechBubble("I've never really\nthought about it", TM_SPLen);
            }

        }
    }
}
