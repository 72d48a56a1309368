/*
 * Static factory for the test characters' collision data. Private builders make single
 * CharacterCollisionClipData objects. Each is created with a frame count, optionally given move
 * properties (move ID, hit response, damage, flags) over a frame range, then filled with spheres
 * or capsules active between start and end frames, and closed with Build_Finish. Public and
 * internal builders join an offensive and a defensive data set into a CharacterCollisionClip
 * through Build(frameCount, offense, defense, null). Some of them then stamp one move ID across
 * the whole clip. A null offensive or defensive part means the whole clip has no shapes of that
 * kind.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.Collision
{
    public static class BuildTestCollisionClips
    {
        /// <summary>
        /// A 2-frame defensive body: one capsule from the feet to 1.5 up, radius 0.3, covering
        /// frames 0 and 1. It has no move properties, so it carries no attack data.
        /// </summary>
        public static CharacterCollisionClipData Build_SensibleDefaultDefense()
        {
            CharacterCollisionClipData defaultClipData = null;

            defaultClipData = new CharacterCollisionClipData(2);

            defaultClipData.Build_AddCapsule(0, 1, Vector3.Zero, new Vector3(0, 1.5f, 0), 0.3f);

            defaultClipData.Build_Finish();

            return defaultClipData;
        }

        /// <summary>
        /// Punch hitbox in a 30-frame clip: three spheres in a line along local +Z at about
        /// shoulder height. The radius shrinks from 0.27 near the body to 0.22 at the far end.
        /// </summary>
        private static CharacterCollisionClipData Build_Punch2()
        {
            CharacterCollisionClipData punchClipData = new CharacterCollisionClipData(30);

            // The move ID is left as NotSet here. Build_WholePunchClip later replaces it with
            // TestDummy_Punch across the whole clip.
            punchClipData.Build_SetMoveProperties(0, 30,
                MoveIDs.NotSet, HitResponseDescription.Light, HitDamageDescription.Light, MiscMoveProperty.KnockBack);

            int startFrame = 8;
            // The spheres are active from frame 8 through frame 15.
            int endFrame = startFrame + 7;

            punchClipData.Build_AddSphere(startFrame, endFrame, new Vector3(0, 1.495f, 0 + 1.025f), 0.22f);
            punchClipData.Build_AddSphere(startFrame, endFrame, new Vector3(0, 1.461f, 0 + 0.725f), 0.24f);
            punchClipData.Build_AddSphere(startFrame, endFrame, new Vector3(0, 1.392f, 0 + 0.429f), 0.27f);

            punchClipData.Build_Finish();

            return punchClipData;
        }

        private static CharacterCollisionClipData Build_HeadButt()
        {
            CharacterCollisionClipData clipData = null;

            clipData = new CharacterCollisionClipData(30);

            clipData.Build_SetMoveProperties(0, 30,
                MoveIDs.TestDummy_Headbutt, HitResponseDescription.Light, HitDamageDescription.Light, MiscMoveProperty.KnockBack);
           
            // A single head-height sphere, 0.6 in front of the body, active from frame 5 to frame
            // 25.
            clipData.Build_AddSphere(5, 25, new Vector3(0, 1.6f, 0 + 0.6f), 0.25f);

            clipData.Build_Finish();

            return clipData;
        }

        private static CharacterCollisionClipData IanClipData_JumpKick()
        {
            CharacterCollisionClipData clipData = null;

            clipData = new CharacterCollisionClipData(30);

            // Move flags are bit flags joined with OR, so the jump kick both knocks back and
            // allows grab-and-throw.
            MiscMoveProperty miscMoveProperties = MiscMoveProperty.KnockBack | MiscMoveProperty.CanBeGrabbedAndThrown;

            clipData.Build_SetMoveProperties(0, 30,
                MoveIDs.TestDummy_JumpKick, HitResponseDescription.JumpKick, HitDamageDescription.JumpKick, miscMoveProperties);

            // Four spheres reach out along the leg. Their start frames are staggered (5, 5, 6, 9)
            // and all end at 28, so the farthest sphere at Z 0.8 appears last.
            clipData.Build_AddSphere(9, 28, new Vector3(0, 0.9f, 0.8f), 0.25f);
            clipData.Build_AddSphere(6, 28, new Vector3(0, 0.9f, 0.4f), 0.225f);
            clipData.Build_AddSphere(5, 28, new Vector3(0, 0.9f, 0.15f), 0.2f);
            clipData.Build_AddSphere(5, 28, new Vector3(-0.3f, 0.9f, 0.05f), 0.2f);


            clipData.Build_Finish();

            return clipData;
        }

        /// <summary>
        /// Defensive shape for a character lying down: two radius-0.4 spheres at height 0.2, placed
        /// 0.35 in front and behind.
        /// </summary>
        private static CharacterCollisionClipData IanClipData_KnockDown()
        {
            CharacterCollisionClipData clipData = null;

            clipData = new CharacterCollisionClipData(2);

            float headSize = 0.4f;
            clipData.Build_AddSphere(0, 1, new Vector3(0, 0.2f, -0.35f), headSize);
            clipData.Build_AddSphere(0, 1, new Vector3(0, 0.2f, +0.35f), headSize);

            clipData.Build_Finish();

            return clipData;
        }

        private static CharacterCollisionClipData IanClipData_KnockDown_OffensiveCollisionBoxes()
        {
            CharacterCollisionClipData clipData = null;

            clipData = new CharacterCollisionClipData(2);

            // Offensive version of the lying-down shape. Move properties and both spheres cover
            // frame 0 only, and the spheres sit at ±0.33 instead of the defensive ±0.35.
            clipData.Build_SetMoveProperties(0, 0,
                MoveIDs.Ian_KnockDown_CollisionAttack, HitResponseDescription.AirbornHitForwards, HitDamageDescription.Light, MiscMoveProperty.KnockDown);

            float headSize = 0.4f;
            clipData.Build_AddSphere(0, 0, new Vector3(0, 0.2f, -0.33f), headSize);
            clipData.Build_AddSphere(0, 0, new Vector3(0, 0.2f, +0.33f), headSize);

            clipData.Build_Finish();

            return clipData;
        }

        /// <summary>
        /// One large sphere of radius 1.1 around the body at height 0.9, active on frames 8 to 17
        /// of a 20-frame clip.
        /// </summary>
        private static CharacterCollisionClipData IanClipData_SpecialPowerMove()
        {
            CharacterCollisionClipData clipData = null;

            clipData = new CharacterCollisionClipData(20);

            MiscMoveProperty miscMoveProperties = MiscMoveProperty.KnockBack | MiscMoveProperty.CanBeGrabbedAndThrown | MiscMoveProperty.IgnoreMinimumFalling;

            clipData.Build_SetMoveProperties(0, 19,
                MoveIDs.TestDummy_SpecialPowerMove, HitResponseDescription.OmniMedium, HitDamageDescription.Hard, miscMoveProperties);

            clipData.Build_AddSphere(8, 17, new Vector3(0, 0.9f, 0f), 1.1f);


            clipData.Build_Finish();

            return clipData;
        }

        private static CharacterCollisionClipData IanClipData_GroundPunchHitBoxes()
        {
            CharacterCollisionClipData clipData = null;

            clipData = new CharacterCollisionClipData(20);

             MiscMoveProperty miscMoveProperties = MiscMoveProperty.KnockBack | MiscMoveProperty.CanBeGrabbedAndThrown | MiscMoveProperty.IgnoreMinimumFalling;

            clipData.Build_SetMoveProperties(0, 19,
                MoveIDs.TestDummy_CoOpGroundPunch, HitResponseDescription.OmniMedium, HitDamageDescription.Hard, miscMoveProperties);


            // Scale 3 gives radii of 1.2 for frames 8 to 14 and 1.05 for frames 15 to 19, so the
            // blast shrinks a little in its second phase.
            float scale = 3f;

            clipData.Build_AddSphere(8, 14, new Vector3(0, 0.9f, 0f), 0.4f * scale);
            clipData.Build_AddSphere(15, 19, new Vector3(0, 0.9f, 0f), 0.35f * scale);


            clipData.Build_Finish();

            return clipData;
        }

        private static CharacterCollisionClipData IanClipData_PunchKnockDown()
        {
            CharacterCollisionClipData clipData = null;

            clipData = new CharacterCollisionClipData(30);

            MiscMoveProperty miscMoveProperties = MiscMoveProperty.CanBeGrabbedAndThrown | MiscMoveProperty.KnockBack;

            clipData.Build_SetMoveProperties(0, 30,
                MoveIDs.TestDummy_Uppercut, HitResponseDescription.Uppercut, HitDamageDescription.Medium, miscMoveProperties);


            // Three spheres rise along the uppercut's arc at heights 1.2, 1.6 and 1.95. Their
            // start frames are 5, 10 and 15, so the hit area climbs with the fist.
            clipData.Build_AddSphere(5, 19, new Vector3(0, 1.2f, 0.3f), 0.3f);
            clipData.Build_AddSphere(10, 20, new Vector3(0, 1.6f, 0.5f), 0.3f);
            clipData.Build_AddSphere(15, 20, new Vector3(0, 1.95f, 0.5f), 0.3f);

            clipData.Build_Finish();

            return clipData;
        }

        private static CharacterCollisionClipData Build_SensibleDefense()
        {
            CharacterCollisionClipData clipData = null;

            clipData = new CharacterCollisionClipData(30);

            clipData.Build_AddCapsule(0, 30, Vector3.Zero, new Vector3(0, 1.5f, 0), 0.3f);

            clipData.Build_Finish();

            return clipData;
        }


        /// <summary>
        /// Standing defense for 6 frames. The capsule starts 0.4 above the feet and reaches 1.5.
        /// </summary>
        private static CharacterCollisionClipData Build_StanceDefense()
        {
            CharacterCollisionClipData clipData = null;

            clipData = new CharacterCollisionClipData(6);

            clipData.Build_AddCapsule(0, 5, new Vector3(0, 0.4f, 0), new Vector3(0, 1.5f, 0), 0.3f);

            clipData.Build_Finish();

            return clipData;
        }

      /// <summary>
      /// Airborne defense: the same top point and radius as the stance capsule, but it starts at
      /// 0.9, so the lower legs are not hittable.
      /// </summary>
      private static CharacterCollisionClipData Build_AirDefense()
        {
            CharacterCollisionClipData clipData = null;

            clipData = new CharacterCollisionClipData(6);

            clipData.Build_AddCapsule(0, 5, new Vector3(0, 0.9f, 0), new Vector3(0, 1.5f, 0), 0.3f);


            clipData.Build_Finish();

            return clipData;
        }

        /// <summary>
        /// Whole punch: a 30-frame clip with the punch offense and the stance defense. The move ID
        /// is then overwritten on all of it.
        /// </summary>
        public static CharacterCollisionClip Build_WholePunchClip()
        {
            CharacterCollisionClip wholePunchCharacterClip = null;

            wholePunchCharacterClip = new CharacterCollisionClip();
            wholePunchCharacterClip.Build(30,
                                           Build_Punch2(),
                                          Build_StanceDefense(),
                                          null);

            wholePunchCharacterClip.ChangeMoveIDForWholeClip(MoveIDs.TestDummy_Punch);
            return wholePunchCharacterClip;
        }

        public static CharacterCollisionClip Build_WholeHeadButtClip()
        {
            CharacterCollisionClip wholeHeadButtClip = null;

            wholeHeadButtClip = new CharacterCollisionClip();
            wholeHeadButtClip.Build(30,
                                     Build_HeadButt(),
                                     Build_StanceDefense(),
                                     null);

            // Stamps the same ID the headbutt data already carries, so every part of the whole
            // clip shares it.
            wholeHeadButtClip.ChangeMoveIDForWholeClip(MoveIDs.TestDummy_Headbutt);
            return wholeHeadButtClip;
        }

        public static CharacterCollisionClip Ian_PunchKnockDownClip()
        {
            CharacterCollisionClip wholeClip = null;

            wholeClip = new CharacterCollisionClip();
            wholeClip.Build(30,
                                     IanClipData_PunchKnockDown(),
                                     Build_StanceDefense(),
                                     null);

            wholeClip.ChangeMoveIDForWholeClip(MoveIDs.TestDummy_Uppercut);
            return wholeClip;
        }

        /// <summary>
        /// Defensive only. The offensive slot is null, so this clip can be hit but deals no hits.
        /// </summary>
        public static CharacterCollisionClip Build_WholeIanWalkAndStanceClip()
        {
            CharacterCollisionClip wholeClip = null;

            wholeClip = new CharacterCollisionClip();

            wholeClip.Build(30,
                            null,
                            Build_StanceDefense(),
                            null);

            return wholeClip;
        }

        /// <summary>
        /// Jump kick offense paired with the airborne defense capsule.
        /// </summary>
        internal static CharacterCollisionClip Build_WholeJumpKickClip()
        {
            CharacterCollisionClip wholeClip = null;

            wholeClip = new CharacterCollisionClip();
            wholeClip.Build(25,
                            IanClipData_JumpKick(),
                            Build_AirDefense(),
                            null);

            return wholeClip;
        }

        /// <summary>
        /// Offense only, with no defensive shapes, so the character has no hittable body while this
        /// clip is current.
        /// </summary>
        public static CharacterCollisionClip Ian_SpecialPowerMoveClip()
        {
            CharacterCollisionClip wholeClip = null;

            wholeClip = new CharacterCollisionClip();
            wholeClip.Build(30,
                            IanClipData_SpecialPowerMove(),
                            null,
                            null);

            return wholeClip;
        }

        /// <summary>
        /// Ground-punch blast only: 20 frames with no defense. TestDummyCoOpJump scrubs it over the
        /// frames after landing.
        /// </summary>
        public static CharacterCollisionClip Ian_CoOpGroundPunchClip()
        {
            CharacterCollisionClip wholeClip = null;

            wholeClip = new CharacterCollisionClip();
            wholeClip.Build(20,
                            IanClipData_GroundPunchHitBoxes(),
                            null,
                            null);

            return wholeClip;
        }


        public static CharacterCollisionClip Ian_StanceAndWalkClip()
        {
            CharacterCollisionClip wholeClip = null;

            wholeClip = new CharacterCollisionClip();

            wholeClip.Build(30,
                             null,
                            Build_StanceDefense(),
                            null);

            return wholeClip;
        }

        public static CharacterCollisionClip Ian_AirJumpClip()
        {
            CharacterCollisionClip wholeClip = null;

            wholeClip = new CharacterCollisionClip();
            wholeClip.Build(30,
                             null,
                            Build_AirDefense(),
                            null);

            return wholeClip;
        }

        /// <summary>
        /// A 2-frame knock-down clip: the offensive lying-body spheres paired with the slightly
        /// wider defensive ones.
        /// </summary>
        public static CharacterCollisionClip Ian_KnockDown()
        {
            CharacterCollisionClip wholeClip = null;

            wholeClip = new CharacterCollisionClip();

            wholeClip.Build(2,
                             IanClipData_KnockDown_OffensiveCollisionBoxes(),
                            IanClipData_KnockDown(),
                            null);

            return wholeClip;
        }
    }

}
