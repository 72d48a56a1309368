/*
 * Plays the woman's get-up animation once over its own timeline, with no collision volumes, then
 * hands control to the walk-and-stance state.
 */
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;



namespace SkinningSample.CharacterSpecific
{
    class WomanGetUpState : WomanCharacterState
    {
        

        FrameTimeline moveTimeline;



        public WomanGetUpState()
        {
            // The timeline is created with 25. Reset restarts it in the playing state at
            // construction and on every Enter.
            moveTimeline = new FrameTimeline(25);

            Reset();
        }



        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }
        //********************//
        //********************//

        public override void Enter()
        {
            Reset();


            //make sure the lastHitsQueue has been properly cleared before begining the getUp state else the knockDown will reoccur.
            ClearLastHitsQueue();
        }

        public override void Update()
        {
            WomanCharacterController controller = GetCharacterController();

            // The state's 0 to 1 timeline position selects the clip pose, and the overwrite blend
            // replaces any other clip.
            controller.GetUpClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            controller.animModelController.BlendAnimClipsOverwrite(controller.GetUpClip);


            controller.SetCurrentCollisionClip_ToNull();






            // The end check runs before the timeline advances, so the change is requested on the
            // update after the one whose advance reaches the end.
            CheckForTransitionConditions();

            moveTimeline.Update();
        }





        public void CheckForTransitionConditions()
        {

            if (moveTimeline.IsAtEnd() == true)
            {
                RequestStateChange(WomanCharacterStates.WalkAndStance);
            }
        }
    }
}
