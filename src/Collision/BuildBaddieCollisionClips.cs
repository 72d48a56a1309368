/*
 * Builds the fixed collision data for the enemy characters, with every shape and frame range
 * written out as literal numbers. Each private ClipData_ method creates a
 * CharacterCollisionClipData of a given frame count, may set move properties over a frame range,
 * adds timed spheres or capsules and calls Build_Finish before returning it. Each public Clip_
 * method creates a new CharacterCollisionClip and passes a frame count and two data sets to Build.
 * The second slot takes data that carries move properties, the third takes data without them, and
 * the fourth is null in every call. Some Clip_ methods then rewrite the move ID across the whole
 * clip, and every call returns new objects, so no clip is shared between callers.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkinningSample.Collision
{
    /// <summary>
    /// Used to build the baddies / robot characters collision clips.
    /// 
    /// Collision info is generally stored against each frame, and tends to correspond to joint positions stored in the animation file.
    /// Keyframes using collision primitives are added to each frame, and an collision clip is then built and returned.
    /// 
    /// We can then use the collision clip in the CharacterController.cs per frame, to detect and handle collisions.
    /// </summary>
    public static class BuildBaddieCollisionClips
    {
        /// <summary>
        /// One sphere-pair punch: both spheres share x and y and differ only by 0.30 in z, so with
        /// radius 0.20 each they overlap (0.30 &lt; 0.40) and together cover z 0.20 to 0.90 during
        /// frames 8 to 15.
        /// </summary>
        static CharacterCollisionClipData ClipData_Punch()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(30);
            // Move properties span frames 0 to 29 here, like every other 30-frame track.
            // The move ID is NotSet because Clip_PunchClip replaces it for the whole clip
            // afterwards.
            result.Build_SetMoveProperties(0, 29, GlobalIdentifiers.MoveIDs.NotSet, HitResponseDescription.Light, HitDamageDescription.Light,
                MiscMoveProperty.KnockBack
            );

            // Each Build_AddSphere call takes a first frame, a last frame, a centre offset and a
            // radius; the locals keep each group's frame range in one place.
            int startFrame, endFrame;

            // fist
            startFrame = 8; endFrame = 15;
            result.Build_AddSphere(startFrame, endFrame, new Vector3(0.0f, 1.60f, 0.40f), 0.20f);
            result.Build_AddSphere(startFrame, endFrame, new Vector3(0.0f, 1.60f, 0.70f), 0.20f);

            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// Unlike ClipData_Punch, this sets Baddie_Punch directly and drops KnockBack, and
        /// Clip_Punch1_LeftJab_Clip does not rewrite the ID afterwards.
        /// </summary>
        static CharacterCollisionClipData ClipData_Punch1_LeftJab()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(30);

            // The flags are combined with bitwise OR, so each property can be added or removed on
            // its own without touching the others.
            MiscMoveProperty miscFlags = MiscMoveProperty.Ignore_CollisionMove_AffectsAttacker_Response | MiscMoveProperty.UpperCutHitResponse | MiscMoveProperty.IgnoreKnockWith_Uppercuts;

            result.Build_SetMoveProperties(0, 29, GlobalIdentifiers.MoveIDs.Baddie_Punch, HitResponseDescription.Light, HitDamageDescription.Light,
                miscFlags
            );

            int startFrame, endFrame;

            // fist
            startFrame = 16; endFrame = 19;
            // The sphere centres differ by about 0.30 in z and 0.05 in y, less than the 0.40 sum
            // of their radii, so the two spheres overlap. They are present only in frames 16 to
            // 19, late in the 30-frame track.
            result.Build_AddSphere(startFrame, endFrame, new Vector3(0.0f, 1.494f, 1.025f), 0.20f);
            result.Build_AddSphere(startFrame, endFrame, new Vector3(0.0f, 1.446f, 0.722f), 0.20f);

            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// Three spheres start at staggered frames and rise in height (y 1.20, 1.60, 1.95), so the
        /// shape grows upward: frames 5 to 9 hold one sphere, 10 to 14 hold two, and 15 to 19 hold
        /// all three. Frame 20 keeps only the last two, because the first ends at 19.
        /// </summary>
        static CharacterCollisionClipData ClipData_Punch4_Uppercut()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(30);

            // Pairs the KnockBack flag with HitResponseDescription.Uppercut set just below; the
            // headbutt and kick data use the same flag set.
            MiscMoveProperty miscFlags = MiscMoveProperty.KnockBack | MiscMoveProperty.Ignore_CollisionMove_AffectsAttacker_Response | MiscMoveProperty.UpperCutHitResponse;

            result.Build_SetMoveProperties(0, 29, GlobalIdentifiers.MoveIDs.Baddie_Uppercut, HitResponseDescription.Uppercut, HitDamageDescription.Light,
                miscFlags
            );

            int startFrame, endFrame;

            // Stick
            startFrame = 5;  endFrame = 19;
            result.Build_AddSphere(startFrame, endFrame, /* Stick*/ new Vector3(0.0f, 1.20f, 0.30f) , 0.20f);

            startFrame = 10; endFrame = 20;
            result.Build_AddSphere(startFrame, endFrame, /* cube*/new Vector3(0.0f, 1.60f, 0.50f), 0.30f);

                                       //frames      //sphere
            startFrame = 15; endFrame = 20;
            result.Build_AddSphere(startFrame, endFrame, /* Head*/new Vector3(0.0f, 1.95f, 0.50f), 0.30f);

            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// Repeats the three staggered spheres of ClipData_Punch4_Uppercut but swaps
        /// UpperCutHitResponse for IgnoreKnockWith_Downcuts, uses its own move ID, and adds a
        /// fourth wide sphere.
        /// </summary>
        static CharacterCollisionClipData ClipData_FireAndIce_Uppercut()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(30);

            MiscMoveProperty miscFlags = MiscMoveProperty.KnockBack | MiscMoveProperty.Ignore_CollisionMove_AffectsAttacker_Response | MiscMoveProperty.IgnoreKnockWith_Downcuts;
            result.Build_SetMoveProperties(0, 29, GlobalIdentifiers.MoveIDs.FireAndIce_Uppercut, HitResponseDescription.Uppercut, HitDamageDescription.Light,
                miscFlags
            );

            int startFrame, endFrame;

            // Stick
            startFrame = 5; endFrame = 19;
            result.Build_AddSphere(startFrame, endFrame, /* Stick*/ new Vector3(0.0f, 1.20f, 0.30f), 0.20f);

            startFrame = 10; endFrame = 20;
            result.Build_AddSphere(startFrame, endFrame, /* cube*/new Vector3(0.0f, 1.60f, 0.50f), 0.30f);

            //frames      //sphere
            startFrame = 15; endFrame = 20;
            result.Build_AddSphere(startFrame, endFrame, /* Head*/new Vector3(0.0f, 1.95f, 0.50f), 0.30f);

            // full range
            startFrame = 0; endFrame = 28;
            // The fourth sphere runs from frame 0 to 28 with radius 0.35. The move data therefore
            // holds a shape on every frame but 29, while the three earlier spheres add reach
            // between frames 5 and 20.
            result.Build_AddSphere(startFrame, endFrame, /* Head*/new Vector3(0.0f, 1.20f, 0.20f), 0.35f);

            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// A single short sphere from frame 17 to 19, with Hard damage and the Headbutt hit
        /// response, unlike the Light damage of the punches above.
        /// </summary>
        static CharacterCollisionClipData ClipData_Headbutt()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(30);

            MiscMoveProperty miscFlags = MiscMoveProperty.KnockBack | MiscMoveProperty.Ignore_CollisionMove_AffectsAttacker_Response | MiscMoveProperty.UpperCutHitResponse;
            result.Build_SetMoveProperties(0, 29, GlobalIdentifiers.MoveIDs.Baddie_Headbutt, HitResponseDescription.Headbutt, HitDamageDescription.Hard,
                miscFlags
            );

            int startFrame, endFrame;

            // Stick
            startFrame = 17; endFrame = 19;
            // The radius is 0.30, wider than the 0.20 fist spheres, centred at height 1.6.
            result.Build_AddSphere(startFrame, endFrame, /* Stick*/ new Vector3(0.0f, 1.6f, 0.30f), 0.30f);

            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// Two spheres with the same frames (17 to 20), height and depth, mirrored across x.
        /// </summary>
        static CharacterCollisionClipData ClipData_Slap()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(30);

            MiscMoveProperty miscFlags = MiscMoveProperty.KnockBack | MiscMoveProperty.Ignore_CollisionMove_AffectsAttacker_Response;
            result.Build_SetMoveProperties(0, 29, GlobalIdentifiers.MoveIDs.Baddie_Slap, HitResponseDescription.Uppercut, HitDamageDescription.Light,
                miscFlags
            );

            int startFrame, endFrame;

            //frames      //sphere
            startFrame = 17; endFrame = 20;
            // x works out to 0.20 - 0.33 = -0.13, the mirror of the +0.13 used below, and y to
            // 1.50 - 0.006 = 1.494. The centres are 0.26 apart, less than the 0.40 sum of their
            // radii, so the spheres overlap.
            result.Build_AddSphere(startFrame, endFrame, /* Head*/new Vector3(0.20f-0.33f, 1.50f - 0.006f, 0.747f), 0.20f);

            //frames      //sphere
            startFrame = 17; endFrame = 20;
            result.Build_AddSphere(startFrame, endFrame, /* Head*/new Vector3(0.13f, 1.50f - 0.006f, 0.747f), 0.20f);

            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// The ID is left NotSet here and replaced by Clip_BackFlipKick with Baddie_BackFlipKick
        /// once the clip is built.
        /// </summary>
        static CharacterCollisionClipData ClipData_BackFlipKick()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(30);

            MiscMoveProperty miscFlags = MiscMoveProperty.KnockBack | MiscMoveProperty.Ignore_CollisionMove_AffectsAttacker_Response;
            result.Build_SetMoveProperties(0, 29, GlobalIdentifiers.MoveIDs.NotSet, HitResponseDescription.Uppercut, HitDamageDescription.Light,
                miscFlags
            );

            int startFrame, endFrame;

            // back legs
            startFrame = 24; endFrame = 26;

            // The three spheres descend in height (1.523, 1.137, 0.779) at similar depth, forming
            // a vertical column of reach. They are active only in frames 24 to 26, near the end of
            // the track.
            result.Build_AddSphere(startFrame, endFrame, /* left leg kick */new Vector3(0.0f, 1.523f, 0.692f), 0.25f);
            result.Build_AddSphere(startFrame, endFrame, /* left mid leg kick */new Vector3(0.0f, 1.137f,  0.87f), 0.25f);
            result.Build_AddSphere(startFrame, endFrame, /* left mid leg kick */new Vector3(0.0f, 0.779f, 0.749f), 0.25f);

            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// Two spheres at height 1.62, offset in x from -0.379 to 0.047, during frames 13 to 19.
        /// The damage is Medium, and Clip_TurningKick later replaces the NotSet ID.
        /// </summary>
        static CharacterCollisionClipData ClipData_TurningKick()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(30);

            MiscMoveProperty miscFlags = MiscMoveProperty.KnockBack | MiscMoveProperty.Ignore_CollisionMove_AffectsAttacker_Response;
            result.Build_SetMoveProperties(0, 29, GlobalIdentifiers.MoveIDs.NotSet, HitResponseDescription.Uppercut, HitDamageDescription.Medium,
                miscFlags
            );

            int startFrame, endFrame;

            // back legs
            startFrame = 13; endFrame = 19;

            result.Build_AddSphere(startFrame, endFrame, /* left leg kick */new Vector3(-0.379f, 1.62f, 0.692f), 0.25f);
            result.Build_AddSphere(startFrame, endFrame, /* left mid leg kick */new Vector3(0.047f, 1.62f, 0.794f), 0.25f);

            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// The only 25-frame data set here, so its move properties span frames 0 to 24 to match,
        /// not the 0 to 29 of the 30-frame tracks.
        /// </summary>
        static CharacterCollisionClipData ClipData_Kick()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(25);

            MiscMoveProperty miscFlags = MiscMoveProperty.KnockBack | MiscMoveProperty.Ignore_CollisionMove_AffectsAttacker_Response | MiscMoveProperty.UpperCutHitResponse;

            result.Build_SetMoveProperties(0, 24, GlobalIdentifiers.MoveIDs.Baddie_Kick, HitResponseDescription.Uppercut, HitDamageDescription.BKick,
                miscFlags
            );

            int startFrame, endFrame;

            // Stick
            float offy = 1.5f;
            // offy2 lowers the second sphere: 1.5 - 0.2 = 1.3, sitting 0.3 behind the front sphere
            // in z (0.8 against 1.1).
            float offy2 = 0.2f;
            startFrame = 12; endFrame = 13;
            result.Build_AddSphere(startFrame, endFrame, /* front foot*/ new Vector3(0.0f, offy, 1.1f), 0.25f);
            // This sphere starts at frame 10 rather than startFrame, so frames 10 and 11 hold only
            // it, and both spheres appear in frames 12 and 13.
            result.Build_AddSphere(10, endFrame, /* Stick*/ new Vector3(0.0f, offy-offy2, 0.8f), 0.25f);

            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// A single sphere at height 0.549, the lowest attack sphere among the 30-frame moves,
        /// during frames 13 to 18. Like the left jab it carries no KnockBack flag.
        /// </summary>
        static CharacterCollisionClipData ClipData_LowKick()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(30);

            MiscMoveProperty miscFlags = MiscMoveProperty.Ignore_CollisionMove_AffectsAttacker_Response | MiscMoveProperty.UpperCutHitResponse | MiscMoveProperty.IgnoreKnockWith_Uppercuts;

            result.Build_SetMoveProperties(0, 29, GlobalIdentifiers.MoveIDs.Baddie_LowKick, HitResponseDescription.Light, HitDamageDescription.Light,
                miscFlags
            );

            int startFrame, endFrame;

            startFrame = 13; endFrame = 18;
            result.Build_AddSphere(startFrame, endFrame, /* Foot*/new Vector3(0.0f, 0.549f, 1.004f), 0.30f);

            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// The active window (frames 7 to 26) is the longest single-sphere range among the 30-frame
        /// attacks. It uses the JumpKick hit response with Medium damage.
        /// </summary>
        static CharacterCollisionClipData ClipData_Barge()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(30);

            MiscMoveProperty miscFlags = MiscMoveProperty.KnockBack | MiscMoveProperty.Ignore_CollisionMove_AffectsAttacker_Response;

            result.Build_SetMoveProperties(0, 29, GlobalIdentifiers.MoveIDs.Baddie_Barge, HitResponseDescription.JumpKick, HitDamageDescription.Medium,
                miscFlags
            );

            int startFrame, endFrame;

            startFrame = 7; endFrame = 26;
            result.Build_AddSphere(startFrame, endFrame, /* Foot*/new Vector3(0.0f, 1.415f, 0.595f), 0.30f);

            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// A six-frame body attack made of a capsule from height 0.90 to 1.50 with radius 0.35,
        /// present only in frames 0 to 2. It carries TwoHandedAttack among its flags.
        /// </summary>
        static CharacterCollisionClipData ClipData_ZombieBodyAttack()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(6);

            MiscMoveProperty miscFlags = MiscMoveProperty.KnockBack | MiscMoveProperty.Ignore_CollisionMove_AffectsAttacker_Response | MiscMoveProperty.TwoHandedAttack | MiscMoveProperty.UpperCutHitResponse;

            result.Build_SetMoveProperties(0, 5, GlobalIdentifiers.MoveIDs.Zombie_Body, HitResponseDescription.Light, HitDamageDescription.Light,
                miscFlags
            );

            result.Build_AddCapsule(0, 2, new Vector3(0.0f, 0.90f, 0.0f), new Vector3(0.0f, 1.50f, 0.0f), 0.35f);
            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// Uses the same capsule and frame range as ClipData_ZombieBodyAttack; only the flags and
        /// move ID differ.
        /// </summary>
        static CharacterCollisionClipData ClipData_FireAndIceBodyAttack()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(6);

            // The body carries the fire and ice clash, so the partner that touches it splits apart.
            MiscMoveProperty miscFlags = MiscMoveProperty.KnockBack | MiscMoveProperty.Ignore_CollisionMove_AffectsAttacker_Response | MiscMoveProperty.TwoHandedAttack | MiscMoveProperty.IgnoreKnockWith_Downcuts | MiscMoveProperty.FireAndIce;

            result.Build_SetMoveProperties(0, 5, GlobalIdentifiers.MoveIDs.FireAndIce_BodyCollisionOffensive, HitResponseDescription.Light, HitDamageDescription.Light,
                miscFlags
            );

            result.Build_AddCapsule(0, 2, new Vector3(0.0f, 0.90f, 0.0f), new Vector3(0.0f, 1.50f, 0.0f), 0.35f);
            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// The body capsule spans all 30 frames. The two lunge spheres cover frames 16 to 18 and 18
        /// to 20, so frame 18 holds both spheres together with the capsule.
        /// </summary>
        static CharacterCollisionClipData ClipData_ZombieLurch()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(30);

            MiscMoveProperty miscFlags = MiscMoveProperty.KnockBack | MiscMoveProperty.Ignore_CollisionMove_AffectsAttacker_Response;

            result.Build_SetMoveProperties(0, 29, GlobalIdentifiers.MoveIDs.Zombie_Lurch, HitResponseDescription.Light, HitDamageDescription.Light,
                miscFlags
            );

            result.Build_AddSphere(18, 20, new Vector3(0.000f, 1.415f, 0.789f), 0.30f);
            result.Build_AddSphere(16, 18, new Vector3(0.000f, 1.826f, 0.548f), 0.30f);
            result.Build_AddCapsule(0, 29, new Vector3(0.0f, 0.90f, 0.0f), new Vector3(0.0f, 1.50f, 0.0f), 0.35f);
            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// Defense-only data with no move properties. Its capsule exists only in frames 20 to 29,
        /// so frames 0 to 19 hold no shape here, and its radius is 0.30 rather than 0.35.
        /// </summary>
        static CharacterCollisionClipData ClipData_ZombieLurchDefense()
        {
            CharacterCollisionClipData result = null;

            result = new CharacterCollisionClipData(30);
            result.Build_AddCapsule(20, 29, new Vector3(0.0f, 0.90f, 0.0f), new Vector3(0.0f, 1.50f, 0.0f), 0.30f);
            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// A low, small body attack: one sphere at height 0.3 during frames 0 to 2 of six. It has
        /// no KnockBack flag, and the UpperCutHitResponse and IgnoreKnockWith_Uppercuts flags are
        /// the same pair used by the left jab and low kick.
        /// </summary>
        static CharacterCollisionClipData ClipData_MicroRobotBodyAttack()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(6);

            MiscMoveProperty miscFlags = 
                MiscMoveProperty.Ignore_CollisionMove_AffectsAttacker_Response | 
                MiscMoveProperty.UpperCutHitResponse | 
                MiscMoveProperty.IgnoreKnockWith_Uppercuts;

            result.Build_SetMoveProperties(0, 5, GlobalIdentifiers.MoveIDs.MicroRobot_Body, HitResponseDescription.Light, HitDamageDescription.Light,
                miscFlags
            );

            result.Build_AddSphere(0, 2, new Vector3(0.0f, 0.3f, 0.0f), 0.35f);
            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// Two stacked spheres cover all six frames, with centres at 0.15 and 0.40 (0.25 apart) and
        /// radii 0.30 and 0.36, so they overlap into one shape.
        /// </summary>
        static CharacterCollisionClipData ClipData_MicroRobotBodyDefense()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(6);

            result.Build_AddSphere(0, 5, new Vector3(0.0f, 0.15f, 0.0f), 0.30f);
            result.Build_AddSphere(0, 5, new Vector3(0.0f, 0.40f, 0.0f), 0.36f);
            result.Build_Finish();

            return result;
        }



        /// <summary>
        /// One sphere of radius 0.70 centred at height 0.7, so its lowest point sits at height 0.
        /// </summary>
        static CharacterCollisionClipData ClipData_MiniRobotBodyDefense()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(6);

            result.Build_AddSphere(0, 5, new Vector3(0.0f, 0.7f, 0.0f), 0.70f);
            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// Five frames with move properties on frames 0 to 4 and a sphere of radius 1.60 on the
        /// same frames, the largest shape in this class. It pairs OmniMedium with Hard damage.
        /// </summary>
        static CharacterCollisionClipData ClipData_MiniRobotExplosion()
        {
            CharacterCollisionClipData result = null;
            result = new CharacterCollisionClipData(5);

            MiscMoveProperty miscFlags = MiscMoveProperty.KnockBack | MiscMoveProperty.Ignore_CollisionMove_AffectsAttacker_Response | MiscMoveProperty.TwoHandedAttack;

            result.Build_SetMoveProperties(0, 4, GlobalIdentifiers.MoveIDs.TestDummy_SpecialPowerMove, HitResponseDescription.OmniMedium, HitDamageDescription.Hard,
                miscFlags
            );

            result.Build_AddSphere(0, 4, new Vector3(0.0f, 0.9f, 0.0f), 1.60f);
            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// Four spheres all end at frame 28, but their starts are staggered, so the reach grows
        /// forward over time. From frame 3 the spheres at z 0.15 and 0.05 are present, frame 6 adds
        /// z 0.4 and frame 9 adds z 0.8, and the radii shrink from 0.25 to 0.20 toward the body.
        /// KnockDown is its only flag.
        /// </summary>
        static CharacterCollisionClipData ClipData_JumpKick()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(30);

            result.Build_SetMoveProperties(0, 29, GlobalIdentifiers.MoveIDs.Baddie_JumpKick, HitResponseDescription.JumpKick, HitDamageDescription.BJumpKick,
                MiscMoveProperty.KnockDown
            );

            result.Build_AddSphere(9, 28, new Vector3(0.0f, 0.9f, 0.8f), 0.25f);
            result.Build_AddSphere(6, 28, new Vector3(0.0f, 0.9f, 0.4f), 0.225f);
            result.Build_AddSphere(3, 28, new Vector3(0.0f, 0.9f, 0.15f), 0.20f);
            result.Build_AddSphere(3, 28, new Vector3(-0.3f, 0.9f, 0.05f), 0.20f);
            result.Build_Finish();

            return result;
        }


        /// <summary>
        /// Defense-only data with no move properties: a capsule from height 0.40 to 1.50 with
        /// radius 0.35 on all six frames. Many Clip_ builders pass it in the third slot, each
        /// receiving its own instance.
        /// </summary>
        static CharacterCollisionClipData ClipData_StanceDefense()
        {
            CharacterCollisionClipData result = null;

            result = new CharacterCollisionClipData(6);
            result.Build_AddCapsule(0, 5, new Vector3(0.0f, 0.40f, 0.0f), new Vector3(0.0f, 1.50f, 0.0f), 0.35f);
            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// Compared with the stance defense, the capsule starts higher (0.90 rather than 0.40) and
        /// is thinner (0.30), leaving the lower body uncovered.
        /// </summary>
        static CharacterCollisionClipData ClipData_AirDefense()
        {
            CharacterCollisionClipData result = null;

            result = new CharacterCollisionClipData(6);
            result.Build_AddCapsule(0, 5, new Vector3(0.0f, 0.90f, 0.0f), new Vector3(0.0f, 1.50f, 0.0f), 0.30f);
            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// The same capsule as ClipData_AirDefense, with both ends shifted forward by zOffset: 0.25
        /// in z.
        /// </summary>
        static CharacterCollisionClipData ClipData_RunningDefense()
        {
            CharacterCollisionClipData result = null;

            result = new CharacterCollisionClipData(6);

            float zOffset = 0.25f;
            result.Build_AddCapsule(0, 5, new Vector3(0.0f, 0.90f, zOffset), new Vector3(0.0f, 1.50f, zOffset), 0.30f);
            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// Two frames with two low spheres (height 0.20) at z -0.35 and +0.35. They are 0.70 apart,
        /// less than the 0.80 sum of their radii, so they join into one shape along the body.
        /// </summary>
        static CharacterCollisionClipData ClipData_KnockDownDefenseBoxes()
        {
            CharacterCollisionClipData result = null;

            result = new CharacterCollisionClipData(2);

            float radius = 0.40f;

            result.Build_AddSphere(0, 1, new Vector3(0.0f, 0.20f, -0.35f), radius);
            result.Build_AddSphere(0, 1, new Vector3(0.0f, 0.20f, 0.35f), radius);
            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// The move properties and both spheres cover frame 0 only, out of the two frames. The
        /// spheres sit at ±0.33, just inside the ±0.35 defense spheres, with the same 0.40 radius.
        /// </summary>
        static CharacterCollisionClipData ClipData_KnockDown_OffensiveCollisionBoxes()
        {
            CharacterCollisionClipData result = null;

            result = new CharacterCollisionClipData(2);

            result.Build_SetMoveProperties(0, 0, GlobalIdentifiers.MoveIDs.Baddie_KnockDown_CollisionAttack,
                HitResponseDescription.AirbornHitForwards,
                HitDamageDescription.Light,
                MiscMoveProperty.KnockDown
            );

            float radius = 0.40f;

            result.Build_AddSphere(0, 0, new Vector3(0.0f, 0.20f, -0.33f), radius);
            result.Build_AddSphere(0, 0, new Vector3(0.0f, 0.20f, 0.33f), radius);
            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// The same shapes as the baddie knock-down attack. yOffset 0 leaves the height at 0.20,
        /// and this version carries KnockBack rather than KnockDown.
        /// </summary>
        static CharacterCollisionClipData ClipData_FireAndIce_KnockDown_OffensiveCollisionBoxes()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(2);

            MiscMoveProperty miscFlags = 
                MiscMoveProperty.KnockBack | 
                MiscMoveProperty.Ignore_CollisionMove_AffectsAttacker_Response |
                MiscMoveProperty.IgnoreKnockWith_Downcuts;

            result.Build_SetMoveProperties(0, 0, GlobalIdentifiers.MoveIDs.FireAndIce_KnockDownOffensive, HitResponseDescription.AirbornHitForwards, HitDamageDescription.Light,
                miscFlags
            );

            float radius = 0.40f;
            float yOffset = 0.00f;

            result.Build_AddSphere(0, 0, new Vector3(0.0f, 0.20f + yOffset, -0.33f), radius);
            result.Build_AddSphere(0, 0, new Vector3(0.0f, 0.20f + yOffset, 0.33f), radius);
            result.Build_Finish();

            return result;
        }

        /// <summary>
        /// The move properties cover frames 0 and 1, while the sphere of radius 0.9, centred at the
        /// origin, is added for frame 0 only.
        /// </summary>
        static CharacterCollisionClipData ClipData_FireAndIce_ContactExplosion()
        {
            CharacterCollisionClipData result = new CharacterCollisionClipData(2);

            MiscMoveProperty miscFlags =
                MiscMoveProperty.KnockBack |
                MiscMoveProperty.Ignore_CollisionMove_AffectsAttacker_Response |
                MiscMoveProperty.TwoHandedAttack | MiscMoveProperty.IgnoreKnockWith_Downcuts;

            result.Build_SetMoveProperties(0, 1, GlobalIdentifiers.MoveIDs.FireAndIce_ContactExplosion, HitResponseDescription.AirbornHitForwards, HitDamageDescription.Light,
                miscFlags
            );

            float radius = 0.9f;
            result.Build_AddSphere(0, 0, new Vector3(0.0f, 0.0f, 0.0f), radius);
            result.Build_Finish();
            return result;
        }

        /// <summary>
        /// ClipData_Punch leaves the ID NotSet. ChangeMoveIDForWholeClip runs on the assembled clip
        /// after Build and gives it Baddie_Punch.
        /// </summary>
        public static CharacterCollisionClip Clip_PunchClip()
        {
            CharacterCollisionClip result = null;
            
            result = new CharacterCollisionClip();
            result.Build(30, ClipData_Punch(), ClipData_StanceDefense(),null);
            
            result.ChangeMoveIDForWholeClip(GlobalIdentifiers.MoveIDs.Baddie_Punch);

            return result;
        }

        public static CharacterCollisionClip Clip_Punch1_LeftJab_Clip()
        {
            CharacterCollisionClip result = null;

            result = new CharacterCollisionClip();
            result.Build(30, ClipData_Punch1_LeftJab(), ClipData_StanceDefense(), null);
            return result;
        }


        public static CharacterCollisionClip Clip_Punch4_Uppercut_Clip()
        {
            CharacterCollisionClip result = null;

            result = new CharacterCollisionClip();
            result.Build(30, ClipData_Punch4_Uppercut(), ClipData_StanceDefense(), null);
            return result;
        }

        public static CharacterCollisionClip Clip_Headbutt_Clip()
        {
            CharacterCollisionClip result = null;

            result = new CharacterCollisionClip();
            result.Build(30, ClipData_Headbutt(), ClipData_StanceDefense(), null);
            return result;
        }

        public static CharacterCollisionClip Clip_SlapClip()
        {
            CharacterCollisionClip result = null;

            result = new CharacterCollisionClip();
            result.Build(30, ClipData_Slap(), ClipData_StanceDefense(), null);
            return result;
        }

        /// <summary>
        /// Passes null for defense, so this clip holds only the kick data, and then replaces the
        /// NotSet ID with Baddie_BackFlipKick.
        /// </summary>
        public static CharacterCollisionClip Clip_BackFlipKick()
        {
            CharacterCollisionClip result = null;

            result = new CharacterCollisionClip();
            result.Build(30, ClipData_BackFlipKick(), null, null);

            result.ChangeMoveIDForWholeClip(GlobalIdentifiers.MoveIDs.Baddie_BackFlipKick);

            return result;
        }

        /// <summary>
        /// Pairs the turning kick with the stance defense, then sets Baddie_TurningKick over the
        /// whole clip, since the data left the ID NotSet.
        /// </summary>
        public static CharacterCollisionClip Clip_TurningKick()
        {
            CharacterCollisionClip result = null;

            result = new CharacterCollisionClip();
            result.Build(30, ClipData_TurningKick(), ClipData_StanceDefense(), null);
            result.ChangeMoveIDForWholeClip(GlobalIdentifiers.MoveIDs.Baddie_TurningKick);

            return result;
        }

        /// <summary>
        /// Passes null for the attack, so the clip holds only the stance defense capsule.
        /// </summary>
        public static CharacterCollisionClip Clip_WalkAndStanceClip()
        {
            CharacterCollisionClip result = new CharacterCollisionClip();
            result.Build(30, null, ClipData_StanceDefense(), null);
            return result;
        }

        public static CharacterCollisionClip Clip_RunningDefenseClip()
        {
            CharacterCollisionClip result = new CharacterCollisionClip();
            result.Build(30, null, ClipData_RunningDefense(), null);
            return result;
        }

        /// <summary>
        /// Pairs the staggered jump-kick spheres with the higher, thinner air defense capsule.
        /// </summary>
        public static CharacterCollisionClip Clip_JumpKick()
        {
            CharacterCollisionClip result = null;
            result = new CharacterCollisionClip();

            result.Build(25, ClipData_JumpKick(), ClipData_AirDefense(), null);
            return result;
        }

        public static CharacterCollisionClip Clip_Kick()
        {
            CharacterCollisionClip result = null;

            result = new CharacterCollisionClip();
            result.Build(25, ClipData_Kick(), ClipData_StanceDefense(), null);
            return result;
        }

        public static CharacterCollisionClip Clip_LowKick()
        {
            CharacterCollisionClip result = null;

            result = new CharacterCollisionClip();
            result.Build(30, ClipData_LowKick(), ClipData_StanceDefense(), null);
            return result;
        }

        /// <summary>
        /// Both data sets were made with two frames, and Build receives 2 as well.
        /// </summary>
        public static CharacterCollisionClip Clip_KnockDown()
        {
            CharacterCollisionClip result = null;

            result = new CharacterCollisionClip();
            result.Build(2, ClipData_KnockDown_OffensiveCollisionBoxes(),
                ClipData_KnockDownDefenseBoxes(),
                null);
            return result;
        }

        public static CharacterCollisionClip Clip_FireAndIce_KnockDown()
        {
            CharacterCollisionClip result = null;

            result = new CharacterCollisionClip();
            result.Build(2, ClipData_FireAndIce_KnockDown_OffensiveCollisionBoxes(),
                ClipData_KnockDownDefenseBoxes(),
                null);
            return result;
        }

        /// <summary>
        /// Attack data only; both other slots are null.
        /// </summary>
        public static CharacterCollisionClip Clip_FireAndIce_ContactExplosion()
        {
            CharacterCollisionClip result = null;

            result = new CharacterCollisionClip();
            result.Build(2, ClipData_FireAndIce_ContactExplosion(),
                null,
                null);
            return result;
        }

        /// <summary>
        /// A six-frame clip combining the fire and ice body capsule attack with the stance defense.
        /// </summary>
        public static CharacterCollisionClip Clip_FireAndIce_WalkAndStance()
        {
            CharacterCollisionClip result = new CharacterCollisionClip();
            result.Build(6, ClipData_FireAndIceBodyAttack(), ClipData_StanceDefense(),null);

            return result;
        }

        public static CharacterCollisionClip Clip_FireAndIce_Uppercut()
        {
            CharacterCollisionClip result = null;
            result = new CharacterCollisionClip();
            result.Build(30, ClipData_FireAndIce_Uppercut(), ClipData_StanceDefense(), null);
            return result;
        }

        /// <summary>
        /// The same layout as the fire and ice walk clip, using the zombie body attack.
        /// </summary>
        public static CharacterCollisionClip Clip_ZombieWalkAndStanceClip()
        {
            CharacterCollisionClip result = new CharacterCollisionClip();
            result.Build(6, ClipData_ZombieBodyAttack(), ClipData_StanceDefense(), null);
            return result;
        }

        /// <summary>
        /// Combines the lurch attack, whose capsule spans all 30 frames, with the lurch defense
        /// capsule that appears only from frame 20.
        /// </summary>
        public static CharacterCollisionClip Clip_ZombieLurchAttackClip()
        {
            CharacterCollisionClip result = new CharacterCollisionClip();
            result.Build(30, ClipData_ZombieLurch(), ClipData_ZombieLurchDefense(), null);
            return result;
        }

        /// <summary>
        /// RobotMicroCharacterController.SetRobotWalkStanceCollisionClip moves this clip's timeline
        /// to frame 0 or 4. At frame 0 the attack sphere (frames 0 to 2) is present; at frame 4
        /// only the two defense spheres (frames 0 to 5) remain.
        /// </summary>
        public static CharacterCollisionClip Clip_RobotMicroAllMovesClip()
        {
            CharacterCollisionClip result = new CharacterCollisionClip();
            result.Build(6, ClipData_MicroRobotBodyAttack(), ClipData_MicroRobotBodyDefense(), null);
            return result;
        }

        /// <summary>
        /// Defense only: the single large mini robot sphere, with no attack data.
        /// </summary>
        public static CharacterCollisionClip Clip_RobotMiniWalkStanceClip()
        {
            CharacterCollisionClip result = new CharacterCollisionClip();
            result.Build(6, null, ClipData_MiniRobotBodyDefense(), null);
            return result;
        }


        /// <summary>
        /// Attack only: the five-frame explosion sphere, with no defense data.
        /// </summary>
        public static CharacterCollisionClip Clip_RobotMiniExplosionClip()
        {
            CharacterCollisionClip result = new CharacterCollisionClip();
            result.Build(20, ClipData_MiniRobotExplosion(), null, null);

            return result;
        }

        /// <summary>
        /// Pairs the barge sphere with the running defense, whose capsule is shifted 0.25 forward
        /// in z.
        /// </summary>
        public static CharacterCollisionClip Clip_BargeAttackClip()
        {
            CharacterCollisionClip result = new CharacterCollisionClip();
            result.Build(30, ClipData_Barge(), ClipData_RunningDefense(), null);
            return result;
        }
    }
}
