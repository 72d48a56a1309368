namespace SkinningSample.AI
{
    using Microsoft.Xna.Framework;

    class AITargetPoint
    {
        Vector3 target;  //point to aim for
        float tolerance; //relative tolerance, in units

        public AITargetPoint()
        {

        }
    }
}
