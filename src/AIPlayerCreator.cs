/*
 * Keeps pools of idle AIPlayer objects, one pool per character name, so players can be handed out
 * again instead of rebuilt. A request takes an idle player from that name's pool if there is one,
 * and otherwise builds a new one through AIWorld.CreateNewAIPlayer. A player goes into a pool only
 * when it is returned, or when it is built by the pre-fill helpers. The pools live in one static
 * dictionary that every method shares.
 */
#define release
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using EddsXNAPatternsV2;


using SkinningSample.Collision;
using SkinningSample.GameWorld;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.AI;


namespace SkinningSample
{
    namespace AI
    {
        public static class AIPlayerCreator
        {
            static AIPlayerCreator()
            {
                mappedList = new Dictionary<int, GFLinkedList<AIPlayer>>();
            }

            /// <summary>
            /// Maps each character name, cast to int, to its list of idle players. Lists are
            /// created lazily, on the first return or pre-fill, so a name may have no entry yet.
            /// </summary>
            static Dictionary<int, GFLinkedList<AIPlayer>> mappedList;
            public static void Prime()
            { 
                
            }

            /// <summary>
            /// Takes the first idle player from this name's list when the list exists and yields
            /// one. Otherwise it builds a new player, which enters no list until it comes back
            /// through ReturnForRecycling.
            /// </summary>
            public static AIPlayer GetRecycledAIPlayer(CharacterNames name)
            {
                AIPlayer newAIP = null;

                int key = (int)name;
                GFLinkedList<AIPlayer> availableWCs = null;

                bool successful = false;

                if (mappedList.TryGetValue(key, out availableWCs)
                    && availableWCs.TryGetFirstThenReturnLinkedListNode(ref newAIP))
                {
                    successful = true;
                }

                if (!successful)
                {
                    newAIP = CreateNewInstanceAddToLists(name);
                }

                return newAIP;
            }

            /// <summary>
            /// Same as GetRecycledAIPlayer, but also calls RefreshConstruct on the result, so a
            /// reused player is reset before it is handed out.
            /// </summary>
            public static AIPlayer GetRefreshedAIPlayer(CharacterNames name)
            {
                AIPlayer newAIP = GetRecycledAIPlayer(name);

                newAIP.RefreshConstruct();

                return newAIP;
            }

            /// <summary>
            /// The pool key is the player's own AIName, so a player goes back to the list for the
            /// kind it was built as. No duplicate check is made, so adding the same instance twice
            /// puts it in the list twice.
            /// </summary>
            public static void ReturnForRecycling(AIPlayer recycleWC)
            {
                CharacterNames name = recycleWC.AIName; //key

                GFLinkedList<AIPlayer> availableWCs = null; //Value

                if (!mappedList.TryGetValue((int)name, out availableWCs))
                {
                    availableWCs = new GFLinkedList<AIPlayer>();

                    mappedList[(int)name] = availableWCs;
                }
                availableWCs.AddLast(recycleWC);
            }


            /// <summary>
            /// Repeats the single pre-fill numToAdd times. A count of zero or less adds nothing.
            /// </summary>
            private static void AddNewInstancesAddToLists(CharacterNames name, int numToAdd)
            {
                for (int i = 0; i < numToAdd; i++)
                {
                    AddNewInstanceAddToLists(name);
                }
            }

            /// <summary>
            /// Builds one player and appends it to its name's idle list, creating that list if
            /// needed.
            /// </summary>
            private static void AddNewInstanceAddToLists(CharacterNames name)
            {
                AIPlayer newAIP = CreateNewInstanceAddToLists(name);

                GFLinkedList<AIPlayer> availableAIPs = null;

                if (!mappedList.TryGetValue((int)name, out availableAIPs))
                {
                    availableAIPs = new GFLinkedList<AIPlayer>();

                    mappedList[(int)name] = availableAIPs;
                }

                availableAIPs.AddLast(newAIP);
            }

            /// <summary>
            /// Only delegates creation to AIWorld.CreateNewAIPlayer and returns the result; it
            /// stores nothing.
            /// </summary>
            private static AIPlayer CreateNewInstanceAddToLists(CharacterNames name)
            {
                AIPlayer newAIP = AIWorld.CreateNewAIPlayer(name);

                return newAIP;
            }
        }
    }
}
