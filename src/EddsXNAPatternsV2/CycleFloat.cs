namespace EddsXNAPatternsV2
{
    /// <summary>
    /// How a CycleFloat turns at its bounds.
    /// </summary>
    public enum LoopType
    {
        /// <summary>Rises to the upper bound, then jumps back to the lower bound.</summary>
        ForwardsThenJump,
        /// <summary>Rises and falls, stopping on each bound as it turns.</summary>
        PingPong,
        /// <summary>Rises and falls, reflecting any step past a bound back inside.</summary>
        Mirror
    }

    /// <summary>
    /// A value that moves by step each update between a lower and an upper bound, starting at the
    /// lower bound.
    /// </summary>
    public class CycleFloat
    {
        public float currentValue;

        float lowerBound;
        float upperBound;
        float step;
        LoopType loopType;
        bool goingUp;

        public CycleFloat(float lowerBound, float upperBound, float step, LoopType loopType)
        {
            this.lowerBound = lowerBound;
            this.upperBound = upperBound;
            this.step = step;
            this.loopType = loopType;
            ResetToLowerBound();
        }

        public void ResetToLowerBound()
        {
            currentValue = lowerBound;
            goingUp = true;
        }

        public void Update()
        {
            currentValue += goingUp ? step : -step;

            if (currentValue > upperBound)
            {
                if (loopType == LoopType.ForwardsThenJump)
                {
                    currentValue = lowerBound;
                    return;
                }
                currentValue = (loopType == LoopType.Mirror) ? 2 * upperBound - currentValue : upperBound;
                goingUp = false;
            }
            else if (currentValue < lowerBound)
            {
                currentValue = (loopType == LoopType.Mirror) ? 2 * lowerBound - currentValue : lowerBound;
                goingUp = true;
            }
        }
    } // end class
}
