/*
 * Runs a FireAndIce character's walk and stance behaviour from commands its AI queues. Each update
 * drains the queue to set facing, walk mode and speed, or to request a dashing attack. It then
 * picks a walk, sideways or stance clip, writes it into the model's bone matrices, sets the walk
 * collision clip and moves the character. Finally, collision messages are dispatched with
 * KnockDown and KnockBack as the target states.
 */
using System.Collections.Generic;
using SkinningSample.AI;
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;

namespace SkinningSample
{
    namespace CharacterSpecific
    {
        class FireAndIceWalkAndStanceState : FireAndIceCharacterState
        {
            public override void Update()
            {
                // UpdateAI runs first, and the command queue is read only after it.
                UpdateAI();
                FireAndIceCharacterController character = GetCharacterController();
                UpdateUsingAI();

                FI_UniversalCollisionMessagesDispatcher_General(
                    FireAndIceCharacterStates.KnockDown,
                    FireAndIceCharacterStates.KnockBack);
            }

            void UpdateUsingAI()
            {
                CharacterController character = GetCharacterControllerBaseClass();
                // Cleared every update, so the character stands still unless this update's queue
                // holds a walk command.
                character.directionSpeed = 0.0f;

                LinkedList<CharacterMessage> myMessages = character.AIReport_GetAICommandsQueue();


                // Commands are applied in queue order. A later command overwrites the fields an
                // earlier one set.
                foreach (var message in myMessages)
                {
                    if (message.MessageIDasAICharacterCommands == AICharacterCommands.TurnToDirection)
                    {
                        character.Nav_SetDirectionTheCharacterIsFacing(message.floatData1);
                    }
                    else if (message.MessageIDasAICharacterCommands == AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency)
                    {
                        //types of movement - forwards OR backwards
                        character.useIndependentWalkDirection = false;
                        character.directionSpeed = message.floatData1;
                    }
                    else if (message.MessageIDasAICharacterCommands == AICharacterCommands.WalkAnyDirectionAtAGivenUrgency)
                    {
                        //types of movement - any directions
                        character.useIndependentWalkDirection = true;
                        character.independentWalkDirection = message.floatData1;
                        character.directionSpeed = message.floatData2;
                    }
                    else if (message.MessageIDasAICharacterCommands == AICharacterCommands.Attack)
                    {
                        // The walking below still runs in the update that requests the attack.
                        RequestStateChange(FireAndIceCharacterStates.DashingAttack);
                    }
                }


                HandleWalking();
            }

            void HandleWalking()
            {
                FireAndIceCharacterController character = GetCharacterController();

                float move_speed = character.directionSpeed;//0.0 -> 1.0

                // Moving distance is in miles per hour, turned into a per-frame distance by
                // MilesPerHour_to_MPF.
                const float MOVE_SPEED = 4.0f;
                // The animation rate comes from directionSpeed, remapped from 0–1 into 0.2–1.
                // Distance is scaled by both speed and rate, so it drops off faster than the
                // animation at low stick values.
                float walk_anim_speed = GeneralMathsHelpers.MapTo(0.0f, 1.0f,
                    0.2f, 1.0f, move_speed);

                move_speed *= walk_anim_speed;

                // Only a speed above zero walks. Zero, the value reset at the start of the update,
                // plays the stance clip.
                if (character.directionSpeed > 0)
                {
                    if (!character.useIndependentWalkDirection)
                    {                        
                        character.WalkClip.timeline.SetPlaySpeed(walk_anim_speed);
                        character.WalkClip.Update();
                        character.animModelController.BlendAnimClipsOverwrite(character.WalkClip);
                    }
                    else
                    {
                        HandleWalking_IndependentDirectionAnimation(character.directionFacing,
                            character.independentWalkDirection,
                            walk_anim_speed);
                    }
                }
                else
                {
                    character.StanceClip.timeline.SetPlaySpeed(1.0f);
                    character.StanceClip.Update();
                    character.animModelController.BlendAnimClipsOverwrite(character.StanceClip);
                }

                // The walk collision clip is held at frame 0 whether the character is walking or
                // standing.
                character.WalkCollisionClip.timeline.MoveToFrame(0);
                character.SetCurrentCollisionClip(character.WalkCollisionClip);

                // Y is cleared before this update's move.
                character.axes.SetPosition_YtoZero();
                if (character.useIndependentWalkDirection)
                {
                    //walk in any direction you want/not where player is facing
                    Vector3 walk_vector = AIHelpers.CalculateDirectionVector(character.independentWalkDirection);
                    // In independent mode the step follows the movement angle in world axes, not
                    // the way the character faces.
                    walk_vector *= MOVE_SPEED * GameWorldMetrics.WorldMetrics.MilesPerHour_to_MPF * move_speed;
                    character.axes.MoveInWorldAxes(walk_vector.X, 0, walk_vector.Z);
                }
                else
                {
                    //walk forwards (as in pressing up/down would)
                    character.axes.MoveInLocalAxes(0, 0, MOVE_SPEED * GameWorldMetrics.WorldMetrics.MilesPerHour_to_MPF * move_speed);
                }
            }

            /// <summary>
            /// independent direction animation happens when you specify that character can move (eg: walk) [any direction] 
            /// at the same time as walking [backwards, forwards, left, right].            
            /// 
            /// eg: 'bakcwards' would mean you press down to go downwards and Move Independently would mean
            /// you hold left thumbstick in the right direction to face it. However downwards is wherever you point down,    
            /// which I need to know eg to play correct moonwalk animation
            /// </summary>
            /// <param name="dir_facing"></param>
            /// <param name="dir_moving"></param>
            /// <param name="walk_anim_speed"></param>
            private void HandleWalking_IndependentDirectionAnimation(float dir_facing, float dir_moving, float walk_anim_speed)
            {
                
                // Both branches drive WalkSidewayLeftClip. When the movement direction is not
                // closest on the left of the facing, the clip plays at negated speed, so it runs
                // backwards.
                FireAndIceCharacterController character = GetCharacterController();
                if (AIHelperRotationalDirection.Left == AIHelpers.ClosestRotationalDirection(dir_facing, dir_moving))
                {
                    character.WalkSidewayLeftClip.timeline.SetPlaySpeed(walk_anim_speed);
                    character.WalkSidewayLeftClip.Update();
                    character.animModelController.BlendAnimClipsOverwrite(character.WalkSidewayLeftClip);
                }
                else
                {
                    character.WalkSidewayLeftClip.timeline.SetPlaySpeed(-walk_anim_speed);
                    character.WalkSidewayLeftClip.Update();
                    character.animModelController.BlendAnimClipsOverwrite(character.WalkSidewayLeftClip);
                }
            }
        }
    }
}
