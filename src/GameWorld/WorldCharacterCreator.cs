/*
 * Keeps a per-name pool of WorldCharacter instances so they can be reused instead of reallocated.
 * The dictionary is keyed by the integer value of CharacterNames, and each entry holds a linked
 * list of instances handed back through ReturnForRecycling. GetRefreshedWorldCharacter draws from
 * that list when it yields an instance, and otherwise constructs a new one. The longer overload
 * then calls RefreshConstruct, so a reused character receives fresh settings.
 */
using System.Collections.Generic;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SkinningSample.GlobalIdentifiers;

using EddsXNAPatternsV2;

namespace SkinningSample.GameWorld
{
    public static class WorldCharacterCreator
    {
        // simple dictionary with linked lists
        private static Dictionary<int, GFLinkedList<WorldCharacter>> mappedList;

        /// <summary>
        /// Runs before any static member is used, so the dictionary exists before any list has been
        /// created.
        /// </summary>
        static WorldCharacterCreator()
        {
            mappedList = new Dictionary<int, GFLinkedList<WorldCharacter>>();
        }

        public static void Prime()
        {
            return;
        }

        public static WorldCharacter GetRefreshedWorldCharacter(CharacterNames name)
        {
            WorldCharacter new_wc = null;

            int pair = (int)name;

            GFLinkedList<WorldCharacter> outList;

            bool is_first_timer = false;

            // If there is no list for this name, nothing was ever returned for it, so the flag
            // stays false and a new instance is built below.
            if (mappedList.TryGetValue(pair, out outList))
            {
                if (outList.TryGetFirstThenReturnLinkedListNode(ref new_wc) == true)
                {
                    is_first_timer = true;
                }
            }

            if (is_first_timer == false)
            {
                new_wc = CreateNewInstanceAddToLists(name);
            }

            return new_wc;
        }

        public static WorldCharacter GetRefreshedWorldCharacter(CharacterNames name, int world_ID, float ai_difficulty, PickupItemType itemCarrying, int energy_lev, float attack_strength_multiplier, WorldCharacterSpecialProperty special)
        {
            WorldCharacter new_wc = GetRefreshedWorldCharacter(name);

            // Nothing in the fetch above resets a reused instance, so this call supplies its new
            // settings.
            new_wc.RefreshConstruct(name, world_ID, ai_difficulty, itemCarrying, energy_lev, attack_strength_multiplier, special);

            return new_wc;
        }

        public static void ReturnForRecycling(WorldCharacter recycleWC)
        {
            // A null recycleWC throws here, before the pool is touched.
            CharacterNames name = recycleWC.CharactersName;

            GFLinkedList<WorldCharacter> outList;

            bool isList = mappedList.TryGetValue((int)name, out outList);

            // Creates the list the first time a name is returned; later returns append to the same
            // list.
            if (isList == false)
            {
                outList = new GFLinkedList<WorldCharacter>();
                mappedList[(int)name] = outList;
            }
            outList.AddLast(recycleWC);
        }

        private static void AddNewInstancesAddToLists(CharacterNames name, int numToAdd)
        {
            for (int index = 0; index < numToAdd; index++)
            {
                AddNewInstanceAddToLists(name);
            }
        }

        private static void AddNewInstanceAddToLists(CharacterNames name)
        {
            WorldCharacter add = new WorldCharacter(name);

            GFLinkedList<WorldCharacter> outList;

            bool isList = mappedList.TryGetValue((int)name, out outList);

            if (isList == false)
            {
                outList = new GFLinkedList<WorldCharacter>();
                mappedList[(int)name] = outList;
            }
            outList.AddLast(add);
        }

        private static WorldCharacter CreateNewInstanceAddToLists(CharacterNames name)
        {
            WorldCharacter add = new WorldCharacter(name);

            return add;
        }
    }
}
