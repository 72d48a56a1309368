using Microsoft.Xna.Framework;
using SkinningSample.Collision;
using SkinningSample.EnergyAndPickups;
using SkinningSample.GameWorld;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample
{
    #region I N D I V I D U A L   S T A T E S ---------------

    internal class TestDummyPickupState : TestDummyState
    {
        FrameTimeline moveTimeline;

        public TestDummyPickupState()
        {
            this.moveTimeline = new FrameTimeline(20);
        }

        public override void Enter()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Update()
        {
            //* The pickup is checked for once, as the hand reaches the ground
            if (moveTimeline.CurrentFrame == 11)
            {
                CheckForPickup();
            }

            TestDummyCharacterController cc = GetTestDummyCharacterController();

            cc.PickupClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);
            cc.animModelController.BlendAnimClipsOverwrite(cc.PickupClip);

            // No collision clip during a pickup, so nothing can hit or be hit in this state.
            cc.SetCurrentCollisionClip_ToNull();

            // The end check comes before the timeline advances, so the last frame is drawn before
            // the state leaves.
            if (moveTimeline.IsAtEnd())
            {
                RequestStateChange(TestDummyCharacterStates.WalkAndStance);
            }

            moveTimeline.Update();
        }

        private void CheckForPickup()
        {
            PickupItem pickedUpItem = null;

            if (!World.Pickups.CheckForPickupCollisions(GetCharacterPosition(), out pickedUpItem))
            {
                return;
            }

            TestDummyCharacterController cc = GetTestDummyCharacterController();
            World.LevelEvents.RecordEvent_ItemPickedUp(cc.GetWorldCharacterID(), pickedUpItem.pickupType);

            switch (pickedUpItem.pickupType)
            {
                case PickupItemType.Chicken:
                    Energy_ReplenishEnergy(pickedUpItem.pickupType);
                    AudioManager.PlaySound(SoundNames.PickupGulpDelicious);
                    break;
                case PickupItemType.GoldBar:
                    AudioManager.PlaySound(SoundNames.PickupCash);
                    HavePickedUpGoldBar();
                    break;
                case PickupItemType.PowerPill:
                    AudioManager.PlaySound(SoundNames.PickupPowerPill);
                    HavePickedUpPowerPill();
                    break;
                case PickupItemType.DrunkPill:
                    AudioManager.PlaySound(SoundNames.PickupDrunkPill);
                    HavePickedUpDrunkPill();
                    break;
                case PickupItemType.DeathPill:
                    AudioManager.PlaySound(SoundNames.PickupPoisonPill);
                    AudioManager.PlaySound(SoundNames.IanHurtHeavy);
                    HavePickedUpDeathPill();
                    break;
            }

            // Only reached after a successful collision check; the item is removed after its
            // effect, including the death pill whose effect requests the KnockedDead state.
            World.Pickups.RemoveItem(pickedUpItem);
        }

        private void HavePickedUpPowerPill()
        {
            TestDummyCharacterController cc = GetTestDummyCharacterController();
            cc.TakePill(PillEffect.Powerful);
        }

        private void HavePickedUpDrunkPill()
        {
            TestDummyCharacterController cc = GetTestDummyCharacterController();
            cc.TakePill(PillEffect.Drunk);
        }

        private void HavePickedUpDeathPill()
        {
            TestDummyCharacterController cc = GetTestDummyCharacterController();
            cc.TakePill(PillEffect.DeathPill);
            // The pill effect is applied before energy is cut by 400 and the state moves straight
            // to KnockedDead.
            Energy_ReduceEnergy(400);
            base.RequestStateChange((int)TestDummyCharacterStates.KnockedDead);
        }

        private void HavePickedUpGoldBar()
        {
            Scoring_AddScore(2000);
        }
    }


    internal class TestDummyKnockBackState : TestDummyState
    {
        /// Handles update.  How long since it occured, amngst other stuff.
        FrameTimeline moveTimeline;
        int numberOfHitsDuringThisState;

        public TestDummyKnockBackState()
        {
            this.moveTimeline = new FrameTimeline(25);
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            numberOfHitsDuringThisState = 0;

        }

        public override void Enter()
        {
            Reset();
            AudioManager.PlaySound(SoundNames.IanHurtLight);
        }


        public override void Update()
        {
            CharacterInput characterInput;

            // The power move is allowed only after more than one hit in this state or past 80% of
            // the 25-frame knock-back.
            if (numberOfHitsDuringThisState > 1 || moveTimeline.PositionInPercentage0To1 > 0.8f)
            {
                characterInput = GetPlayerCharacterInput();
                if (characterInput.Attack3PressedThisFrame)
                {
                    if (TryToPerformPowerMove()) return;
                }
            }

            HandleHitMessages();


            TestDummyCharacterController cc = GetTestDummyCharacterController();

            AnimClip clip = cc.KnockBackClip;
            float normalised = this.moveTimeline.PositionInPercentage0To1;
            clip.timeline.MoveToPosition(normalised );
            cc.animModelController.BlendAnimClipsOverwrite( clip );

            cc.SetCurrentCollisionClip_ToStance();

            moveTimeline.Update();
        }

        public override void CheckTransition()
        {
            if ( this.moveTimeline.IsAtEnd() )
            {
                RequestStateChange( TestDummyCharacterStates.WalkAndStance );
            }
        }
        private void HandleHitMessages()
        {
			// A knock-down hit leaves through the KnockDown state; only otherwise are ordinary hit
			// messages checked.
			bool handledAsKnockDown = UniversalCollisionMessagesDispatcher_KnockDownFunctionOnly(
				(int)TestDummyCharacterStates.KnockDown );
			    if ( !handledAsKnockDown )
                {
					UPHandleHitPriority priority = 
                        UniversalHandleHitMessages(0, 1.0f, 0, 1.0f, true, false);

                    if ( priority == UPHandleHitPriority.HitBack )
                    {
                        numberOfHitsDuringThisState++;
                        // Each further light hit restarts the timeline, so repeated hits keep the
                        // dummy in knock-back.
                        moveTimeline.Reset( FrameTimelineState.Playing );
                        Rumble_KnockBack();
                    }
                    else if ( priority == UPHandleHitPriority.HitBackDead )
                    {
                        RequestStateChange(TestDummyCharacterStates.KnockedDead, true );
                    }
                }
            }

        void Rumble_KnockBack()
        {
            Rumble_AddForce( 0.5f, 0.5f );
        }


    }

    /// <summary>
    /// A TestDummy character knocked down.  When this is a results of a hit the
    /// character receives a hit and is knocked down, this state is entered and 
    /// typically the exit represents the charcater getting up again.
    /// </summary>
    internal class TestDummyKnockDownState : TestDummyState
    {
        /// <summary>
        /// Frame indices into the knock-down collision clip: frame 0 carries the knock-down
        /// ability, frame 1 does not.
        /// </summary>
        const int DoNotKnockDown = 1;
        const int DoKnockDown = 0;

        /// <summary>
        /// Knock down timeline
        /// </summary>
        FrameTimeline moveTimeline;

        public float thrownDir;

        /// <summary>
        /// Used by the collision clip to identofy the 
        /// possibly many instances of this character's
        /// knock down.
        /// </summary>
        ushort individualMoveCounter;

        /// <summary>
        /// The priorities of any objects which may interact with this object
        /// I'm finding this is a pain in the neck to have those individual
        /// things hanging around all the code all over the place.  It could
        /// be better to get this structure to work in an equivalent fashion
        /// the first instance hit hits home.  
        /// </summary>
        MiscMoveProperty knockDownPropertiesToTransferToPossibleFurtherCollisions;

        /// <summary>
        /// If a being is thrown they could well be knocked down, and this class
        /// hold the ID (robot names) of the thrower, just in case something
        /// needs to be done about it, perhaps to do with scoring.
        /// </summary>
        int ifThrownThrowerID;

        int playSoundOnlyOnce;


        public TestDummyKnockDownState()
        {
            thrownDir = 0f;
            this.moveTimeline = new FrameTimeline(30);

            individualMoveCounter = 0;

            Reset();
        }
        private  void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);

            knockDownPropertiesToTransferToPossibleFurtherCollisions = MiscMoveProperty.None;
            ifThrownThrowerID = 0;

            playSoundOnlyOnce = 0;

        }

        public override void Enter()
        {
            Reset();
            // Counter goes up on every entry so each knock-down gets its own move id in the
            // collision clip; ushort wraps back to 0 after 65535.
            this.individualMoveCounter++;
            AudioManager.PlaySound(SoundNames.IanHurtHeavy);
            Rumble_KnockDown();
        }

        public override void Exit()
        {
            GetTestDummyCharacterController();
        }


        void Rumble_KnockDown()
        {
			Rumble_AddForce( 1.0f, 0.5f );
        }

        public override void Update()
        {
            HandleHitMessages();

            bool beenOnGround = false;

            //* Position and anim clip information
            TestDummyCharacterController cc = GetTestDummyCharacterController();

            cc.KnockDownClip.timeline.MoveToPosition( moveTimeline.PositionInPercentage0To1 );
            cc.animModelController.BlendAnimClipsOverwrite(cc.KnockDownClip);


            SetCollisionCapabilities(cc);

            Vector3 pos = cc.axes.GetPosition();

            //now add physics in again

            globalHitVelocityVector = globalHitVelocityVector - 
                new Vector3( 0f, HitResponses.GravityAcceleration, 0f );
            // Each frame gravity is taken off the vertical velocity before the velocity is added
            // to the position.
            pos += globalHitVelocityVector;

            
            if (pos.Y < 0f)
            {
                beenOnGround = true;
                pos.Y = 0f;
            }

            // The crumple sound plays once per entry, the first frame the body is below 0.4 and
            // still falling.
            if (pos.Y < 0.4f)
            {
                if (globalHitVelocityVector.Y < 0f)
                {
                    if ( playSoundOnlyOnce == 0 )
                    {
                        playSoundOnlyOnce++;
                        AudioManager.PlaySound( SoundNames.Crumple );
                    }
                    
                }
            }

            cc.axes.SetPosition(ref pos); 

            // Landing is clamped to Y = 0 and sends the dummy to Grounded, whatever point the
            // 30-frame timeline has reached.
            if (beenOnGround == true)
            {
                Vector3 originalPos = cc.axes.GetPosition();
                cc.axes.SetPosition(originalPos.X, 0f, originalPos.Z);
                RequestStateChange(TestDummyCharacterStates.Grounded);
            }

            // put this after position adjustments
            moveTimeline.Update();
        }


        #region COLLISION MANAGEMENT AND RELATED -------

        private void SetCollisionCapabilities( TestDummyCharacterController cc )
        {
            // A dead dummy gets no collision clip, so its body cannot carry a knock-down onto
            // others.
            if (Energy_IsDead())
            {
                cc.SetCurrentCollisionClip_ToNull();
                return;
            }

            int frameNumber;
            if (EnumHelper.IsFlagSet(knockDownPropertiesToTransferToPossibleFurtherCollisions, MiscMoveProperty.KnockDown))
            {
                frameNumber = DoKnockDown;
            }
            else
            {
                frameNumber = DoNotKnockDown;
            }

            cc.KnockDownCollisionClip.timeline.MoveToFrame(frameNumber);
            cc.SetCurrentCollisionClip(this.individualMoveCounter,
                knockDownPropertiesToTransferToPossibleFurtherCollisions,  
                ifThrownThrowerID, 
                cc.KnockDownCollisionClip);
        }

        /// <summary>
        /// This triggers the knock down properties to be applied to the
        /// infomration returned by the collision clip, so at any point
        /// we may find out if the attack was thrown or something.
        /// This can be called at any point in the sequence.
        /// </summary>
        /// <param name="moveProperty"></param>
        protected void ChangeKnockDownPropertiesForOurCollisions( MiscMoveProperty moveProperty)
        {
            //---- PRIORUITIES ----------------------------

            //---- Setting Who Threw Me Property ---------------------------

            if (  SkinningSample.Collision.EnumHelper.IsFlagSet(
                moveProperty, MiscMoveProperty.KDFlag_TransferKnockDownAbility) )
            {
                // When the incoming move may pass its knock-down on, it is stored as is, so this
                // body strikes others with the same properties.
                knockDownPropertiesToTransferToPossibleFurtherCollisions = moveProperty;
            }
            else
            {
                if ( SkinningSample.Collision.EnumHelper.IsFlagSet(
                    moveProperty, MiscMoveProperty.KDFlag_NoFurtherOffensiveCollisions ) )
                {
                    // Not collider but potential future colliders not just not
                    // a "collider flag" containing an assitional don't transfer.
                    // this is more correct becuase it states don't transfer, rather
                    // than states that what the collider actually is now.

                    const MiscMoveProperty removePropertyOnlyIfPresent 
                        = MiscMoveProperty.KDFlag_TransferKnockDownAbility
                        | MiscMoveProperty.KnockDown
                        | MiscMoveProperty.UsesOnlyHandsAndFeetCollisionSpheres;

                    // Strips the transfer, knock-down and hands-and-feet flags and adds
                    // MakeSureWeOveride, so the body can still collide but cannot pass the
                    // knock-down on.
                    knockDownPropertiesToTransferToPossibleFurtherCollisions =
                        EnumHelper.RemoveFlag(moveProperty, removePropertyOnlyIfPresent)
                        | MiscMoveProperty.MakeSureWeOveride;
                }
                else
                {
                    // Otherwise the move's flags are kept and NoFurtherOffensiveCollisions is
                    // added.
                    knockDownPropertiesToTransferToPossibleFurtherCollisions =
                        moveProperty | MiscMoveProperty.KDFlag_NoFurtherOffensiveCollisions;
                }
            }
        }
        #endregion 


        private void HandleHitMessages()
        {
           // Hit results are written back through the ref arguments into the transfer properties
           // and thrower id; the returned priority is not used.
           UPHandleHitPriority priorityResult =
                    UniversalHandleHitMessages(0, 1.0f, 0, 1.0f, true, false,
                    ref this.knockDownPropertiesToTransferToPossibleFurtherCollisions, true,
                    ref this.ifThrownThrowerID);

           //This will ignore this function, and allow the hit bank to overwrite
           //these functions (I'm not sure if they even use them anway.

        }



    }



    #endregion
}
