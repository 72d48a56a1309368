namespace SkinningSample
{
    enum SoundNames2
    {
        /// <summary>
        /// To be used purely as a means of shutting off any sound emissions.
        /// </summary>
        Silent,

        Thug_ArghDead,
        Thug_ArghHurt,
        Thug_Oof,
        Girl_ArghDead,
        PunchConnect,
        FlamingPunchConnect
    }
}
