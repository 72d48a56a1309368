/*
 * Represents a pickup on the floor, with a CircleInfiniteY as its collision shape and a type that
 * selects how it is drawn. Instances come from a 30-item pool set up in the static constructor.
 * GetInitialisedItemFromDispenser takes one and initialises it, while ReturnItemToDispenser or
 * ReturnOurselvesToThe_Dispenser hands it back. Draw and DrawIntoShadowMap choose the renderer
 * call from pickupType and pass it the circle's position.
 */
using EddsXNAPatternsV2.CollisionPrimitives;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SkinningSample.EnergyAndPickups
{
	public class PickupItem
	{
		
#region Constants
		const float IAN_CHARACTER_RADIUS = 0.3f;
#endregion
		
#region FieldsAndProperties
		public int id;
		public GlobalIdentifiers.PickupItemType pickupType;
		
		public EddsXNAPatternsV2.CollisionPrimitives.CircleInfiniteY circle;
#endregion
		
		
		
#region StaticTemplatingStuff	// Object pool stuff		
		/// <summary>
		/// Runs before any PickupItem static member is first used, so the pool exists before the
		/// first dispense. CreateNewInstance is the factory passed to the pool.
		/// </summary>
		static PickupItem()
		{
			EddsXNAPatternsV2.ItemDispenser2<PickupItem>.InitiliseItemDispenser(CreateNewInstance, 30);
		}

		private static PickupItem CreateNewInstance()
		{
			PickupItem instance = new PickupItem();
			return instance;
		}
		
		private static PickupItem GetItemFromDispenser()
		{	// Gets an item from the object pool
			PickupItem particle = EddsXNAPatternsV2.ItemDispenser2<PickupItem>.DispenseItem();
			return particle;
		}
		
		public static void ReturnItemToDispenser(PickupItem particle)
		{	// Returns an item to the pool
			// A null item is ignored rather than passed to the pool.
			if(particle == null)
			{
				return;
			}

			EddsXNAPatternsV2.ItemDispenser2<PickupItem>.ReturnItem(particle);
		}
		
		
		
		public void ReturnOurselvesToThe_Dispenser()
		{
			ReturnItemToDispenser(this);
		}
		
		public static int NumberFreeInDispenser()
		{
			return EddsXNAPatternsV2.ItemDispenser2<PickupItem>.ReservesLeft;
		}
		
		
		/// <summary>
		/// Example: position (2, 5, 3) with Chicken gives a circle at (2, 0, 3) with radius 0.55
		/// and id 0.
		/// </summary>
		public static PickupItem GetInitialisedItemFromDispenser(Vector3 position, GlobalIdentifiers.PickupItemType pickup_type)
		{
			PickupItem newParticle = GetItemFromDispenser();
			newParticle.Initialise(position, pickup_type);
			return newParticle;
		}
		
#endregion
						
#region FourMainStuffs
		/// <summary>
		/// New instances start as NotSet, which both draw methods skip until Initialise sets a
		/// type.
		/// </summary>
		public PickupItem()
		{
			id = 0;
			pickupType = GlobalIdentifiers.PickupItemType.NotSet;
			circle = new EddsXNAPatternsV2.CollisionPrimitives.CircleInfiniteY();
		}
		
		public void SetReferenceID(int refnumber)
		{
			this.id = refnumber;
		}
		
		
		public void Initialise(int refnumber, GlobalIdentifiers.PickupItemType pickup_type, Vector3 position, float radius)
		{
			this.id = refnumber;
			this.pickupType = pickup_type;
			// Each Initialise overload replaces the circle with a newly constructed one.
			this.circle = new EddsXNAPatternsV2.CollisionPrimitives.CircleInfiniteY(position, radius);
		}
		
		public void Initialise(GlobalIdentifiers.PickupItemType pickup_type, Vector3 position, float radius)
		{
			this.id = 0;
			this.pickupType = pickup_type;
			this.circle = new EddsXNAPatternsV2.CollisionPrimitives.CircleInfiniteY(position, radius);
		}
		
		public void Initialise(Vector3 position, GlobalIdentifiers.PickupItemType pickup_type)
		{
			// Vector3 is a struct passed by value, so flattening Y here leaves the caller's vector
			// unchanged.
			position.Y = 0.0f;
			Initialise(pickup_type, position, 0.55f);
		}
		
#endregion	// 4 Main Stuff
		
		
	
		
		
		internal void Draw()
		{
			switch(this.pickupType)
			{
				case(GlobalIdentifiers.PickupItemType.Chicken):
				{
					Renderer.DrawChicken(this.circle.Position);
					break;
				}
				case(GlobalIdentifiers.PickupItemType.PowerPill):
				{
					Renderer.DrawPill_PowerPill(this.circle.Position);
					break;
				}				
				case(GlobalIdentifiers.PickupItemType.DeathPill):
				{
					Renderer.DrawPill_DeathPill(this.circle.Position);
					break;
				}				
				case(GlobalIdentifiers.PickupItemType.DrunkPill):
				{
					Renderer.DrawPill_DrunkPill(this.circle.Position);
					break;
				}
				case(GlobalIdentifiers.PickupItemType.GoldBar):
				{
					Renderer.DrawGoldBar(this.circle.Position);
					break;
				}

				// NotSet and any other unlisted type draw nothing.
				default:
				{
					break;
				}
			}
		}
		
		
		internal void DrawIntoShadowMap()
		{
			Matrix world_lightViewProjection = Renderer.GetLightViewProjectionMatrix();
			
			switch(this.pickupType)
			{
				case(GlobalIdentifiers.PickupItemType.Chicken):
				{
					Renderer.DrawChicken_IntoShadowMap(this.circle.Position);
					break;
				}
				case(GlobalIdentifiers.PickupItemType.PowerPill):
				{
					Renderer.DrawPill_PowerPill_IntoShadowMap(this.circle.Position);
					break;
				}				
				case(GlobalIdentifiers.PickupItemType.DeathPill):
				{
					Renderer.DrawPill_DeathPill_IntoShadowMap(this.circle.Position);
					break;
				}				
				case(GlobalIdentifiers.PickupItemType.DrunkPill):
				{
					Renderer.DrawPill_DrunkPill_IntoShadowMap(this.circle.Position);
					break;
				}
				case(GlobalIdentifiers.PickupItemType.GoldBar):
				{
					Renderer.DrawGoldBar_IntoShadowMap(this.circle.Position);
					break;
				}
				
				default:
				{
					break;
				}
			}
		}
	}
}
