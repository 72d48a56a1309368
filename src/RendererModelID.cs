namespace SkinningSample
{
    /// <summary>
    /// This means that a part of the "IdentifierToMethodHashTables" method
    /// MUST return this type of key, and it just so happens that the external project
    /// does this.
    /// </summary>
    public enum RendererModelID
    {
        Chicken,
        PowerPill,
        PowerPill_Drunk,
        PowerPill_Death,
        GoldBar
    }
}
