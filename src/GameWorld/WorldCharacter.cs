/*
 * Wraps one game character, joining a character controller (movement, animation and collision)
 * with either a human input source or an AI player, a collision object and an energy-and-pickup
 * tracker. Construction picks the controller class from the character name and creates one
 * collision object. That object is registered both on this world item and on the controller, and
 * the controller is pointed back at this object. RefreshConstruct reuses an existing instance: it
 * resets the AI, controller and collision object in place, then reapplies per-name collision
 * sizing and energy. Each frame Update_CharacterController clears per-frame state and drives the
 * controller, and Update_TranformAnimationAndCollision then applies transform, animation and
 * collision.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using Microsoft.Xna.Framework;using Microsoft.Xna.Framework.Graphics;using Microsoft.Xna.Framework.Input;using Microsoft.Xna.Framework.Content;using SkinningSample.Gamer;
using SkinningSample.AI;using SkinningSample.Collision;using SkinningSample.CharacterSpecific;using SkinningSample.EnergyAndPickups; using SkinningSample.Background; using SkinningSample.GlobalIdentifiers; using SkinningSample.HUD;
namespace SkinningSample.GameWorld{ public class WorldCharacter : WorldItem {private PlayerControllerType playerType;public CharacterController characterController;private PlayerInput humanPlayer;private GamePlayer humanGamePlayer;private AIPlayer aiPlayer;private EnergyPickupsAndStatus energyPickupsAndStatus;
public bool IsAIControlled { get { return playerType == PlayerControllerType.AI; } }
public bool IsHumanControlled { get { return playerType == PlayerControllerType.Human; } }
/// <summary>
/// IsBaddie repeats the AI test and IsGoodie the human test, so while playerType is still NotSet
/// all four of these properties return false.
/// </summary>
public bool IsBaddie { get { return playerType == PlayerControllerType.AI; } }
public bool IsGoodie { get { return playerType == PlayerControllerType.Human; } }
/// <summary>
/// The world ID stored in referenceNumber is cast straight to CharacterWorldIDs, so a world_ID of 1
/// becomes whichever enum member has the value 1.
/// </summary>
public CharacterWorldIDs CharactersWorldID { get { return (CharacterWorldIDs)this.referenceNumber; } }
public PlayerSide PlayerScreenSide { get { return hack_playerSide; } }
public CharacterNames CharactersName { get { return characterController.CharactersName; } }
/// <summary>
/// Both constructors and RefreshConstruct reset this to PlayerOneSide; nothing in this class sets
/// any other side.
/// </summary>
public PlayerSide hack_playerSide = PlayerSide.PlayerOneSide;
/// <summary>
/// The name-only constructor creates and attaches an AI player, so the character ends construction
/// AI-controlled, with special property NotSet, no carried item and 0 energy. The controller must
/// exist before SetAIPlayerController, because that call hands the controller to the AI player.
/// </summary>
public WorldCharacter( CharacterNames name) { playerType = PlayerControllerType.NotSet;humanPlayer=null;humanGamePlayer = null;aiPlayer = AIWorld.CreateNewAIPlayer( name) ;characterController = CreateNewCharacterController( name , WorldCharacterSpecialProperty.NotSet);characterController.InitialiseCharacterSpecific_Animation_CollisionDetection();CharacterCollisionObject co = new CharacterCollisionObject();SetCollisionObject(co);characterController.SetCharacterCollisionObject(co);
characterController.SetWorldCharacterParent(this);
SetAIPlayerController(aiPlayer);energyPickupsAndStatus=new EnergyPickupsAndStatus(this, PickupItemType.NotSet, 0);}
/// <summary>
/// Reuses the AI player, controller and collision object already held, so aiPlayer must be
/// non-null, as the name-only constructor leaves it. The controller is not rebuilt, so its class
/// stays the one chosen at construction. The name passed here only selects collision sizing and the
/// RobotLev1 AI state. That state is 1 for the RobotBoss1_Dialog special and 2 for NotSet, and any
/// other special requests none.
/// </summary>
public void RefreshConstruct( CharacterNames name, int world_ID, float ai_difficulty, PickupItemType itemCarrying, int energy_lev, float attack_strength_multiplier, WorldCharacterSpecialProperty special) { referenceNumber = world_ID; hack_playerSide = PlayerSide.PlayerOneSide; playerType = PlayerControllerType.NotSet; humanPlayer = null; humanGamePlayer = null; aiPlayer.RefreshConstruct(); characterController.Refresh(special); CharacterCollisionObject co = (CharacterCollisionObject)collisionObject; co.RefreshConstruct(); SetCollisionObject(co); characterController.SetCharacterCollisionObject(co); characterController.SetWorldCharacterParent(this); SetAIPlayerController(aiPlayer); if (name == CharacterNames.RobotLev1 || name == CharacterNames.RobotMayor) { co.PersonalArea_ChangeSize(0.85f); } else if (name == CharacterNames.RobotTinyRunner) { co.PersonalArea_ChangeSize_ForMicroRobot(); } else if (name == CharacterNames.RobotSmallExploder) { co.PersonalArea_ChangeSize_ForMiniRobot(); } if (name == CharacterNames.RobotLev1) { if (special == WorldCharacterSpecialProperty.RobotBoss1_Dialog) { aiPlayer.Hack_RequestStateChange(1); } else if (special == WorldCharacterSpecialProperty.NotSet) { aiPlayer.Hack_RequestStateChange(2); } } energyPickupsAndStatus.InitialiseEnergyPickupsAndStatus(this, itemCarrying, energy_lev); }
/// <summary>
/// Leaves aiPlayer null and playerType NotSet, so the caller must attach a human or AI controller
/// afterwards. RobotLev1 and RobotMayor get a personal area scaled by 0.85, while the tiny runner
/// and small exploder use their own dedicated sizes.
/// </summary>
public WorldCharacter(CharacterNames name, int world_ID, float ai_difficulty, PickupItemType itemCarrying, int energy_lev, float attack_strength_multiplier, WorldCharacterSpecialProperty special) : base(world_ID)
{ hack_playerSide = PlayerSide.PlayerOneSide; playerType = PlayerControllerType.NotSet; humanPlayer = null; humanGamePlayer = null; aiPlayer = null; characterController = CreateNewCharacterController(name, special); characterController.InitialiseCharacterSpecific_Animation_CollisionDetection(); CharacterCollisionObject co = new CharacterCollisionObject(); SetCollisionObject(co); characterController.SetCharacterCollisionObject(co); characterController.SetWorldCharacterParent(this); if (name == CharacterNames.RobotLev1 || name == CharacterNames.RobotMayor) { co.PersonalArea_ChangeSize(0.85f); } else if (name == CharacterNames.RobotTinyRunner) { co.PersonalArea_ChangeSize_ForMicroRobot(); } else if (name == CharacterNames.RobotSmallExploder) { co.PersonalArea_ChangeSize_ForMiniRobot(); } energyPickupsAndStatus = new EnergyPickupsAndStatus(this, itemCarrying, energy_lev); }
/// <summary>
/// Several names share one controller class. Geoffrey, Leroy, Leroy_Kick and Leroy_JumpJick all get
/// LeroyCharacterController, and Blocker gets ThrowerCharacterController. Ian, Zack and any name
/// not listed fall to the test dummy controller. RobotLev1 is the one case that does not pass the
/// special property on.
/// </summary>
private CharacterController CreateNewCharacterController( CharacterNames name, WorldCharacterSpecialProperty special) { CharacterController controller = null; switch (name) { case CharacterNames.Ian: case CharacterNames.Zack: default: controller = new TestDummyCharacterController(name); break; case CharacterNames.Geoffrey: controller = new LeroyCharacterController(name, special); break; case CharacterNames.Leroy: controller = new LeroyCharacterController(CharacterNames.Leroy, special); break; case CharacterNames.Leroy_Kick: controller = new LeroyCharacterController(name, special); break; case CharacterNames.Leroy_JumpJick: controller = new LeroyCharacterController(name, special); break; case CharacterNames.Woman_Yelena: controller = new WomanCharacterController(name, special); break; case CharacterNames.Woman_Yolanda: controller = new WomanCharacterController(name, special); break; case CharacterNames.Barger: controller = new BargerCharacterController(name, special); break; case CharacterNames.ScareD: controller = new BargerCharacterController(name, special); break; case CharacterNames.Thrower: controller = new ThrowerCharacterController( name, special); break; case CharacterNames.Blocker: controller = new ThrowerCharacterController(name, special); break; case CharacterNames.FireAndIce_Fire: controller = new FireAndIceCharacterController(name, special); break; case CharacterNames.FireAndIce_Ice: controller = new FireAndIceCharacterController(name, special); break; case CharacterNames.Zombie: controller = new ZombieCharacterController(name, special); break; case CharacterNames.RobotTinyRunner: controller = new RobotMicroCharacterController(name, special); break; case CharacterNames.RobotSmallExploder: controller = new RobotMiniCharacterController(name, special); break; case CharacterNames.RobotLev1: controller = new RobotCharacterController( name); break; case CharacterNames.RobotMayor: controller = new RobotMayorCharacterController(name, special); break; } return controller; }
private bool GotCharacterController() { return (characterController != null); }
/// <summary>
/// Only Leroy maps to true; every other name, including unlisted ones, gives false.
/// </summary>
private bool IsCharacterNameAnAIName(CharacterNames name) { bool yes = false; switch( name ) { case CharacterNames.Ian: yes = false; break; case CharacterNames.Zack: yes = false; break; case CharacterNames.Leroy: yes = true; break; default: yes = false; break; } return yes; }
/// <summary>
/// aiPlayer is not cleared here, so GetAIPlayer and Hack_GetHumanTargetPosition still use any AI
/// player set earlier. Without a controller, only this object's fields change.
/// </summary>
public void SetHumanPlayerController( PlayerInput player, GamePlayer gamer) { humanPlayer = player; humanGamePlayer = gamer; playerType = PlayerControllerType.Human; if( GotCharacterController()) { characterController.SetHumanPlayer( player ); characterController.playerType = PlayerControllerType.Human; } }
/// <summary>
/// playerType becomes AI even for a null player. In that case the controller is neither handed to
/// an AI nor marked AI, yet IsAIControlled reports true.
/// </summary>
public void SetAIPlayerController( AIPlayer player ) { aiPlayer = player; playerType = PlayerControllerType.AI; if( aiPlayer != null ) { aiPlayer.SetTheCharacterWeHaveChargeOf( this.characterController); characterController.playerType = PlayerControllerType.AI; } }
/// <summary>
/// The as-cast yields null if the stored collision object is not a CharacterCollisionObject.
/// </summary>
public CharacterCollisionObject GetCharacterCollisionObject() { return (this.collisionObject as CharacterCollisionObject); }
public void HACK_DRAW() { characterController.HACK_DRAW(); }
public void DrawIntoShadowMap() { characterController.DrawIntoShadowMap(); }
/// <summary>
/// Per-frame state is cleared before the controller updates, and the fire and ice particles are
/// spawned after it. The whole step is skipped when there is no controller.
/// </summary>
public void Update_CharacterController() { ResetBeforeUpdate(); if( GotCharacterController()) { characterController.Update(); Hack_FireAndIceEffects(); } }
private void Hack_FireAndIceEffects() { if (CharactersName == CharacterNames.FireAndIce_Ice || CharactersName == CharacterNames.FireAndIce_Fire) { FireAndIceCharacterController fc = this.characterController as FireAndIceCharacterController; if (fc != null) { fc.CreateFlameIceParticles(); } } }
public void Update_TranformAnimationAndCollision() { characterController.Update_TransformAnimationAndCollision(); }
/// <summary>
/// Clears the grab coupling as well as the controller, so a grab from the previous frame does not
/// carry over unless it is re-established.
/// </summary>
private void ResetBeforeUpdate() { if( GotCharacterController()) { characterController.ResetBeforeUpdate(); characterController.grabCoupling.ResetBeforeUpdate(); } }
public void RestrictToBackground() { characterController.RestrictToBackgroundDefaultHandler(); }
public void RestrictToFrustum( BackgroundStageCamera bgsc) { characterController.RestrictToCameraFrustum(bgsc); }
public AIPlayer GetAIPlayer() { return this.aiPlayer; }
public void SetPosition(Vector3 pos) { characterController.axes.SetPosition(ref pos); }
public Vector3 GetPosition() { return characterController.axes.GetPosition(); }
public float GetDirection() { return characterController.AIReport_GetDirection(); }
public void SetRotation( float rotation_in_y_axis ) { characterController.Nav_SetDirectionTheCharacterIsFacing(rotation_in_y_axis); }
/// <summary>
/// coupling belongs to the grabber and cc to the grab_ee. If a human grabs a Thrower or Blocker,
/// the roles are reversed: Couple(grab_ee, grabber) runs only if the human is grabbable and the
/// thrower can grab. Otherwise the grabber must be able to grab and the grab_ee must be grabbable,
/// and the coupling is refused when both are AI. For example, a human grabbing a Zombie takes the
/// normal path, while an AI Barger grabbing an AI Zombie couples nothing.
/// </summary>
internal static void TryToCoupleTheseForAGrabMove(WorldCharacter grabber, WorldCharacter grab_ee) { GrabCoupling coupling = grabber.characterController.grabCoupling; GrabCoupling cc = grab_ee.characterController.grabCoupling; if (Hack_CheckSpecialCases_IsHumanTryingToThrowThrowerCharacters(grabber, grab_ee)) { if (coupling.IsGrabbable && cc.IsAbleToGrab) { GrabCoupling.Couple(grab_ee, grabber); } } else { if (coupling.IsAbleToGrab && cc.IsGrabbable) { if (Hack_CheckSpecialCases_IsCPUTryingToThrowCPUCharacter(grabber, grab_ee) == false) { GrabCoupling.Couple(grabber, grab_ee); } } } }
private static bool Hack_CheckSpecialCases_IsHumanTryingToThrowThrowerCharacters(WorldCharacter grabber, WorldCharacter grab_ee) { return (((grab_ee.CharactersName == CharacterNames.Thrower) || (grab_ee.CharactersName == CharacterNames.Blocker)) && grabber.IsHumanControlled); }
private static bool Hack_CheckSpecialCases_IsCPUTryingToThrowCPUCharacter(WorldCharacter grabber, WorldCharacter grab_ee) { return (grab_ee.IsAIControlled && grabber.IsAIControlled); }
public void SetPersonalArea_Active(bool status) { this.characterController.characterCollisionObject.PersonalArea_Active(status); }
/// <summary>
/// Uses only the message's damageAmount.
/// </summary>
public int Energy_TakeDamage(CollisionMessage collision_info) { int damage = collision_info.damageAmount; return Energy_TakeDamage(damage); }
/// <summary>
/// Returns whatever TakeEnergy reports as taken, not the damage requested.
/// </summary>
public int Energy_TakeDamage(int damage) { int energy_taken_from_character = energyPickupsAndStatus.TakeEnergy(damage); return energy_taken_from_character; }
/// <summary>
/// The full gauge and the current level are read before damage is applied, so the HUD gets the
/// level before the hit. For example, 50 of 100 with 20 damage sends 50, the amount taken, and 100.
/// The HUD bar is only added for attacker IDs 1 and 2.
/// </summary>
public void Energy_TakeDamage_Hack_For_FireAndIce(int damage, int attackerID) { int remaining_damage,energy_taken_from_character, can_take_damage; can_take_damage = Energy_GetFullLifeGaugeAmount(); remaining_damage = Energy_GetEnergyLevel(); energy_taken_from_character = Energy_TakeDamage(damage); if (attackerID == 1 || attackerID == 2) { HUDManager.AddEnemyEnergyBar((int)CharactersWorldID, attackerID, remaining_damage, energy_taken_from_character, can_take_damage); } }
public bool Energy_IsDead() { return energyPickupsAndStatus.IsDead(); }
public float Energy_GetEnergyLevel_ZeroToOne() { return energyPickupsAndStatus.GetEnergyLevel_ZeroToOne(); }
public int Energy_GetEnergyLevel() { return energyPickupsAndStatus.GetEnergyLevel(); }
public int Energy_GetFullLifeGaugeAmount() { return energyPickupsAndStatus.Energy_GetFullLifeGaugeAmount(); }
public void EnergyMessage_HaveJustDied() { }
internal void Energy_ReplenishEnergy( PickupItemType pickupType) { energyPickupsAndStatus.Energy_ReplenishEnergy(pickupType); }
internal void Energy_SetEnergyToJustAboveDead() { energyPickupsAndStatus.Energy_SetEnergyToJustAboveDead(); }
/// <summary>
/// The carried item's type is read before it is removed, then a pickup of that type is spawned at
/// the character's current position. Nothing happens when no item is carried.
/// </summary>
internal void Energy_DropCarriedItem() { if (energyPickupsAndStatus.IsCarryingPickupItem()) { PickupItemType pickupItemType = energyPickupsAndStatus.GetPickupCarried_GameLevelID(); energyPickupsAndStatus.RemoveCarriedItem(); World.Pickups.AddPickupItem(pickupItemType, GetPosition()); } }
/// <summary>
/// Without an AI player this gives a zero vector and false.
/// </summary>
public bool Hack_GetHumanTargetPosition( out Vector3 human_pl_pos) { if (aiPlayer != null) { return aiPlayer.Hack_GetHumanTargetPosition(out human_pl_pos); } else { human_pl_pos = new Vector3(); return false; } }
/// <summary>
/// Passes 0.25 as the turning speed to AIHelpers.CalculateAngle, which updates direction by
/// reference. The facing is only changed when a human target position is found.
/// </summary>
public void Hack_TurnTowardsHumanTarget() { const float AI_TURNING_SPEED = 0.25f; Vector3 pl_pos; Vector3 this_pl_pos = characterController.AIReport_GetPosition(); float direction = characterController.AIReport_GetDirection(); if (Hack_GetHumanTargetPosition(out pl_pos)) { AIHelpers.CalculateAngle(this_pl_pos, pl_pos, AI_TURNING_SPEED , ref direction); this.characterController.Nav_SetDirectionTheCharacterIsFacing(direction); } } } }
