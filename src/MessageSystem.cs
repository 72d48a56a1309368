namespace SkinningSample
{
    /// <summary>
    /// This message handling system is used to send messages
    /// through from game logic to other mechanisms, without the sender
    /// needing to know to whom he is sending the message.
    /// 
    /// 
    /// Extra Comments:
    /// What is game logic? Well, anything that could be simulated if we left out 
    /// graphics all together.
    /// 
    /// And we want things to be loosly coupled, after all.
    /// 
    /// 
    /// Purpose:
    /// 
    /// Points for getting hit by a victim:
    /// CharacterController is hit, HandleHitState, will call this with a character ID, that 
    /// has been hit with the points required.  The rest is handled elsewhere.
    /// 
    /// 
    /// </summary>
    public static class MessageSystem
    {

        static MessageSystem()
        {
            
        }


        /// <summary>
        /// Negative amounts are clamped to zero. Only world IDs 1 and 2 map to the two players; any
        /// other ID, such as an enemy's, adds no score.
        /// </summary>
        public static void HitConnectionIncreaseScore(int worldCharacterID, int scoreAmount)
        {
            //The function is only good for assigning positive points (for the player only, for now)
            if(scoreAmount <= 0)
            {
                scoreAmount = 0; 
            }

            //Get the player by their ID tag.  Note, if this is an Enemy, should be ignored.
            if (1 == worldCharacterID)
            {
                Gamer.GamePlayers.IncreaseScore(GlobalIdentifiers.PlayerSide.PlayerOneSide, scoreAmount);
                return;
            }

            if (2 == worldCharacterID)
            { 
                Gamer.GamePlayers.IncreaseScore(GlobalIdentifiers.PlayerSide.PlayerTwoSide, scoreAmount);
                return;
            }
        }



        public static void Message_StartContinueSequence()
        {
        }

        public static void Message_StartGameOverSequence()
        {
        }
    }
}
