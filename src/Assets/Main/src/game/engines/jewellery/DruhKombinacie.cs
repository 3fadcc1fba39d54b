namespace Assets.Main.src.game.engines.jewellery
{
    /// <summary>
    /// Jewellery's symbols by picture, with the ids of JewellerySymbols: four low and two high line
    /// symbols, the multiplier and the Joker that starts the bonus.
    /// </summary>
    public enum DruhKombinacie
    {
        Spadok = JewellerySymbols.Symbol1,
        Sklo = JewellerySymbols.Symbol2,
        Iskra = JewellerySymbols.Symbol3,
        Fenix = JewellerySymbols.Symbol4,
        Zliatina = JewellerySymbols.Symbol5,
        Dolor = JewellerySymbols.Symbol6,
        Multiplier = JewellerySymbols.Symbol7,
        Joker = JewellerySymbols.Bonus
    }
}
