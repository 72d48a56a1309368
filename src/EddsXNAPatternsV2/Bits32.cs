namespace EddsXNAPatternsV2
{
    /// <summary>
    /// 32 flags packed in one integer, indexed 0..31.
    /// </summary>
    public struct Bits32
    {
        uint bits;

        public bool this[int bit]
        {
            get { return (bits & (1u << bit)) != 0; }
            set
            {
                if (value) bits |= (1u << bit);
                else bits &= ~(1u << bit);
            }
        }

        public void Clear()
        {
            bits = 0;
        }
    } // end struct
}
