namespace SkinningSample.Collision
{
    public enum GrabCouplingRelationship
    {
        NotSet,
        Grabber,//this means that they are leading the coupling
        Grab_ee //this means that they respond to the leader, anyway you don't want to say 'LeaderOfGrabbers' as that confuses it all.
    }
}
