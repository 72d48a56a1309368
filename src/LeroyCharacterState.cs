/*
 * Provides the shared base for Leroy character states. It casts the generic parent machine to the
 * Leroy machine and offers helpers that reach the character controller, its special property and
 * the level-event queries. The controller and property helpers fall back to null, NotSet or false
 * when the machine link or controller is missing. The level helpers read the global
 * World.LevelEvents.
 */
using SkinningSample.Background;
using SkinningSample.GameWorld;

namespace SkinningSample
{
    class LeroyCharacterState : CharacterMovesState
    {

        /// <summary>
        /// Typed copy of the parent machine, filled by SetDerivedClassesParentLink. It stays null
        /// if that machine is not a LeroyCharacterStateMachine.
        /// </summary>
        protected LeroyCharacterStateMachine derivedParentLink;

        public LeroyCharacterState()
            : base()
        {
        }

        protected override void SetDerivedClassesParentLink()
        {
            // `as` yields null rather than throwing when the machine is another type, and every
            // helper below checks for that null.
            derivedParentLink = parentMachine as LeroyCharacterStateMachine;
        }

        public LeroyCharacterController GetLeroyCharacterController()
        {
            if (derivedParentLink == null)
            {
                return null;
            }
            if (derivedParentLink.parentCharacterController == null)
            {
                return null;
            }
            // A second `as` returns null if the controller is not a LeroyCharacterController, so
            // callers get null in three different cases.
            return derivedParentLink.parentCharacterController as LeroyCharacterController;
        }

        public WorldCharacterSpecialProperty GetWorldCharacterSpecialProperty()
        {
            if (derivedParentLink == null)
            {
                return WorldCharacterSpecialProperty.NotSet;
            }
            if (derivedParentLink.parentCharacterController == null)
            {
                return WorldCharacterSpecialProperty.NotSet;
            }
            // The property is read from the controller through its base type, so this works even
            // when the controller is not a LeroyCharacterController.
            return derivedParentLink.parentCharacterController.specialCharacterProperty;
        }

        public bool IsWorldCharacterSpecialPropertySet(WorldCharacterSpecialProperty special_property)
        {
            WorldCharacterSpecialProperty prop = this.GetWorldCharacterSpecialProperty();
            // When unlinked the property reads as NotSet, so asking about NotSet returns true in
            // that case.
            return special_property == prop;
        }

        public bool AreWeAGeoffreyBystander()
        {
            if (derivedParentLink == null)
            {
                return false;
            }
            // Returns false without a machine link; otherwise the machine's own dialog-property
            // check decides.
            return derivedParentLink.HasDialogTalk_WorldCharacterSpecialProperty();
        }

        public BackgroundName GetCurrentGameLevelName()
        {
            return World.LevelEvents.CurrentLevelName;
        }

        public int GetCurrentGameLevelNumber()
        {
            return World.LevelEvents.CurrentLevel;
        }

        public bool HaveFellowBystandersBeenHitOnThisLevel()
        {
            // The query is keyed by level name, so a hit recorded on one level leaves bystanders
            // on other levels alone.
            return World.LevelEvents.EventProcess_HaveHitBystanderOnLevel(this.GetCurrentGameLevelName());
        }

    }
}
