using System;
using System.Linq;
using Microsoft.Xna.Framework;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.Collision
{
    /// <summary>
    /// This class holds static creators for the collision clips of the
    /// robot (letters)
    /// </summary>
    public static class BuildRobotCollisionClips
    {
		/// <summary>
		/// Constructs the hit boxes for the collision clip StampShort, used by
		/// the robot/letters
		/// </summary>
		static CharacterCollisionClipData ClipData_StampShort()
		{
			//*** Constuct the actual miscellaneous properties for this move ***

			MiscMoveProperty ourAttackProperties =
				MiscMoveProperty.UsesOnlyHandsAndFeetCollisionSpheres |
				MiscMoveProperty.KnockDown;

			//*** Construct the clip.  If we don't want at least one
			//*** animation frame in case of something weird, probablyu
			//*** best not to allow CharacterCollisionClip building
			//*** to refer to a null.
			CharacterCollisionClipData newClip = null;
			// 30 frames to match the 30-frame robot clip it is built into in Clip_StampShort.
			newClip = new CharacterCollisionClipData( 30);
			 newClip.Build_SetMoveProperties (0,
                 29,
				 MoveIDs.Robot_OneFootStamp,
				 HitResponseDescription.Uppercut,
				 HitDamageDescription.Hard,
				 ourAttackProperties);

			//* Set the information into the collision properties
			//* to allow this clip to be analysed during Update.
			
			newClip.Build_AddSphere( 12, 15, new Vector3( 0.1f, 0.7f, 1.4f ), 0.6f );
			
			newClip.Build_Finish();

			return newClip;

        }

		static CharacterCollisionClipData ClipData_JumpStomp()
		{
			//*** Constuct the actual miscellaneous properties for this move ***

			//four leftmost bits are whether the hit may be interupted or negated
			//at various points.
			//0001 - may be blocked in Run                <--
			//0010 - may be blocked in StartPreparation
			//0100 - may be blocked in PreActive
			//1000 - may be blocked in Active

			//Then the next four bits from the left are how the collision
			//may be interpreted
			//0001 - can have its ability transferred to opponent     <--
			//0010 - 
			//0100 - 
			//1000 - 

			//2 1 for most hits - means the attack can be stopped with a sword, but can't be rejected.
			//2 4 for unblockable attack - means attack cannot be stopped with a sword, or rejected

			//for this particular move, we can defend against it with a weather
			//vane, by running.

			MiscMoveProperty ourAttackProperties =
				MiscMoveProperty.UsesOnlyHandsAndFeetCollisionSpheres |
				MiscMoveProperty.KnockDown |
				MiscMoveProperty.MayBeBlockedInRun;

			//*** Construct the clip.  If we don't want at least one
			//*** animation frame in case of something weird, probablyu
			//*** best not to allow CharacterCollisionClip building
			//*** to refer to a null.
			CharacterCollisionClipData newClip = null;
			// Six collision frames, while Clip_JumpStomp builds the whole clip with 30; the hit
			// spheres only cover frames 0 to 5.
			newClip = new CharacterCollisionClipData( 6);
			newClip.Build_SetMoveProperties(
				0, 
				5,
				MoveIDs.Robot_JumpStomp,
				HitResponseDescription.OmniMedium,
				HitDamageDescription.Hard,
				ourAttackProperties );

			//* Set the information into the collision properties
			//* to allow this clip to be analysed during Update.
			
				newClip.Build_AddSphere( 0, 5, new Vector3( 0f, 0.8f, 0f ), 1.1f );
				// Two stacked spheres of radius 1.1 centred 0.6 apart overlap, covering the body
				// from about 0 up to 2.5 for the full stomp.
				newClip.Build_AddSphere( 0, 5, new Vector3( 0f, 1.4f, 0f ), 1.1f );
			
			newClip.Build_Finish();

			return newClip;

        }
		static CharacterCollisionClipData ClipData_StompingRun()
		{
			//*** Constuct the actual miscellaneous properties for this move ***

			//four leftmost bits are whether the hit may be interupted or negated
			//at various points.
			//0001 - may be blocked in Run
			//0010 - may be blocked in StartPreparation
			//0100 - may be blocked in PreActive
			//1000 - may be blocked in Active

			//Then the next four bits from the left are how the collision
			//may be interpreted
			//0001 - can have its ability transferred to opponent
			//0010 - 
			//0100 - 
			//1000 - 

			//2 1 for most hits - means the attack can be stopped with a sword, but can't be rejected.
			//2 4 for unblockable attack - means attack cannot be stopped with a sword, or rejected

			MiscMoveProperty ourAttackProperties =
				MiscMoveProperty.UsesOnlyHandsAndFeetCollisionSpheres |
				MiscMoveProperty.KnockDown;

			//*** Construct the clip.  If we don't want at least one
			//*** animation frame in case of something weird, probablyu
			//*** best not to allow CharacterCollisionClip building
			//*** to refer to a null.
			CharacterCollisionClipData newClip = null;
			newClip = new CharacterCollisionClipData( 30);
			 newClip.Build_SetMoveProperties (0,
                 29,
				 MoveIDs.Robot_RunStomp,
				 HitResponseDescription.Uppercut,
				 HitDamageDescription.Hard,
				 ourAttackProperties);

			//* Set the information into the collision properties
			//* to allow this clip to be analysed during Update.
			const float radius = 0.6f;
			Vector3 right = new Vector3( 0.586f, 0.187f, 0.623f );
			Vector3 left = new Vector3( -0.586f, 0.187f, 0.623f );
			
				// Each foot is live for one short window at a different point in the run: the left
				// on frames 14 to 15, the right on 28 to 29, mirrored in X.
				newClip.Build_AddSphere( 14, 15, left, radius );
				newClip.Build_AddSphere( 28, 29, right, radius );
			
			newClip.Build_Finish();

			return newClip;
        }


		static CharacterCollisionClipData ClipData_FlameHitBoxes()
		{
			// NOTE: The fire dsoes not need its own prioroty char magic stuff because
			// that is buried in the hit bank.

			//four leftmost bits are whether the hit may be interupted or negated
			//at various points.
			//0001 - may be blocked in Run
			//0010 - may be blocked in StartPreparation
			//0100 - may be blocked in PreActive
			//1000 - may be blocked in Active

			//Then the next four bits from the left are how the collision
			//may be interpreted
			//0001 - can have its ability transferred to opponent
			//0010 - 
			//0100 - 
			//1000 - 

			//2 1 for most hits - means the attack can be stopped with a sword, but can't be rejected.
			//2 4 for unblockable attack - means attack cannot be stopped with a sword, or rejected

			MiscMoveProperty ourAttackProperties =
				MiscMoveProperty.UsesOnlyHandsAndFeetCollisionSpheres |
				MiscMoveProperty.KnockDown;

			//*** Construct the clip.  If we don't want at least one
			//*** animation frame in case of something weird, probablyu
			//*** best not to allow CharacterCollisionClip building
			//*** to refer to a null.
			CharacterCollisionClipData newClip = new CharacterCollisionClipData( 6 );
			newClip.Build_SetMoveProperties (0,
                 5,
				 MoveIDs.NotSet,
				 HitResponseDescription.Uppercut,
				 HitDamageDescription.Hard,
				 ourAttackProperties);

			//* Set the information into the collision properties
			//* to allow this clip to be analysed during Update.

			//Position *above* right leg
			Vector3 startPos = new Vector3( 0f, 1.7f, 0.8f );
			Vector3 direction = new Vector3( 0f, -0.5f, 1f );
			// Normalised so the column length below comes from dist alone and not from the length
			// of this vector; it slopes down and forward.
			direction.Normalize(); // direction about which flame travels
			Vector3 sideOffset = new Vector3( 0.7f, 0f, 0f ); // horizonal distance to feet from origsin of flame.

			//left foot
			Build_FlameColumn( newClip, startPos + sideOffset, direction );
			//right foot
			Build_FlameColumn( newClip, startPos - sideOffset, direction );

			newClip.Build_Finish();

			return newClip;
        }


		/// <summary>
		/// Creates a fqamre spheres with increasing radii across a bit of distance, 
		/// to emulae a flame travelling through air.
		/// </summary>
		/// <param name="colclipdata"></param>
		/// <param name="st_pos">Sstarting position of first sphere</param>
		/// <param name="st_dir">Direction about which trave flame should go away from</param>
		static void Build_FlameColumn( CharacterCollisionClipData colclipdata,  Vector3 st_pos,  Vector3 st_dir )
		{
			// Example: 5 / 7 gives spheres about 0.714 apart, so seven spheres span roughly 5
			// units along the direction.
			const float dist = 5f;
			const int numSpheres = 7;
			
			//distance apart that flame spheres are, from one another
			const float distBetweenSpheres = dist / numSpheres;

			// A full step between spheres despite its name; the first sphere is pushed forward by
			// 0.3 of it and then pulled back so later spacing stays even.
			Vector3 halfUnitStep = st_dir * distBetweenSpheres;
			const float centreAdjust = 0.3f;
			for ( int i = 0; i < numSpheres; i++ )
			{
				float multFactor;
				if ( i==0 )
				{
					multFactor = 0.5f; // half radius of flame, to prevent immediate contact with feet.
					st_pos += halfUnitStep * centreAdjust;
				}
				else if ( i == 1 )
				{
					multFactor = 0.75f; // three quarter radius of flame, to prevent immediate contact with feet.
				}
				else
				{
					multFactor = 1f;
				}
			    //constant 0.5f at end is to cut down on how wide diameter is.
				colclipdata.Build_AddSphere( 2, 5, st_pos, ( multFactor* 0.8f * 0.5f ) ); 
								
				
				
				st_pos += halfUnitStep;
				if ( i==0 )
				{
					// Undoes the nudge made before the first sphere, so sphere two sits exactly
					// one step past the start point.
					st_pos -= halfUnitStep * centreAdjust;
				}
				
			}


		}
		
		static CharacterCollisionClipData ClipData_StanceDefense()
		{
			//*** Construct the clip.  If we don't want at least one
			//*** animation frame in case of something weird, probablyu
			//*** best not to allow CharacterCollisionClip building
			//*** to refer to a null.
			CharacterCollisionClipData newClip = null;
			newClip = new CharacterCollisionClipData( 6);

			//	BUILD - COLLISION CAPSULES
			newClip.Build_AddCapsule( 0, 5, 
				new Vector3( 0f, 0.9f, 0f ),
				new Vector3( 0f, 1.5f, 0f ), 0.9f );

			newClip.Build_Finish();

			return newClip;


		}

        
        /// <summary>
        /// This constructs a CharacterCollisionClip containing all necessary hit boxes
        /// and information for any flame hit boxes.  The hit boxes themselves are
        /// built by ClipData_FlameHitBoxes.
        /// </summary>
		public static CharacterCollisionClip Clip_Flame()
		{
			//*** Construct the clip.  If we don't want at least one
			//*** animation frame in case of something weird, probablyu
			//*** best not to allow CharacterCollisionClip building
			//*** to refer to a null.
			CharacterCollisionClip newClip = null;
			newClip = new CharacterCollisionClip();

			// Built with the frame counts of its parts, hit data, defence data and a null third
			// part; Clip_Stance passes null hit data so the stance has nothing that can strike.
			newClip.Build(  6, 
				ClipData_FlameHitBoxes(), 
				ClipData_StanceDefense(),null );


			// Runs after Build, so it can overwrite the NotSet move id the flame hit data was
			// built with.
			newClip.ChangeMoveIDForWholeClip(MoveIDs.Robot_Flame);
			

			return newClip;
        }

		public static CharacterCollisionClip Clip_Stance()
		{
			//*** Construct the clip.  If we don't want at least one
			//*** animation frame in case of something weird, probablyu
			//*** best not to allow CharacterCollisionClip building
			//*** to refer to a null.
			CharacterCollisionClip newClip = null;
			newClip = new CharacterCollisionClip();

			newClip.Build( 6, null, 
				ClipData_StanceDefense(), null );

			return newClip;

        }
		public static CharacterCollisionClip Clip_StampShort()
		{
			//*** Construct the clip.  If we don't want at least one
			//*** animation frame in case of something weird, probablyu
			//*** best not to allow CharacterCollisionClip building
			//*** to refer to a null.
			CharacterCollisionClip newClip = null;
			newClip = new CharacterCollisionClip();

			newClip.Build( 30, 
				ClipData_StampShort(), 
				ClipData_StanceDefense(),null );

			return newClip;

        }

		public static CharacterCollisionClip Clip_JumpStomp()
		{
			//*** Construct the clip.  If we don't want at least one
			//*** animation frame in case of something weird, probablyu
			//*** best not to allow CharacterCollisionClip building
			//*** to refer to a null.
			CharacterCollisionClip newClip = null;
			newClip = new CharacterCollisionClip();

			newClip.Build(30, 
				ClipData_JumpStomp(), 
				ClipData_StanceDefense(), null );


			return newClip;

        }

		public static CharacterCollisionClip Clip_StompingRunShort()
		{
			//*** Construct the clip.  If we don't want at least one
			//*** animation frame in case of something weird, probablyu
			//*** best not to allow CharacterCollisionClip building
			//*** to refer to a null.
			CharacterCollisionClip newClip = null;
			newClip = new CharacterCollisionClip();

			newClip.Build( 30, 
				ClipData_StompingRun(), 
				ClipData_StanceDefense(), null );

			return newClip;


        }


    }
}
