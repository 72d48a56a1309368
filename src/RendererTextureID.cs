namespace SkinningSample
{
    /// <summary>
    /// This means that a part of the "IdentifierToMethodHashTables" method
    /// MUST return this type of key, and it just so happens that the external project
    /// does this.
    /// 
    /// If this type is used then PLEASE check it for the the undefined type, as this
    /// will be done when you pass it into "StringToTextures".
    /// </summary>
    public enum RendererTextureID
    {
        PowerPill_Strength,
        PowerPill_Drunk,
        PowerPill_Death,
    }
}
