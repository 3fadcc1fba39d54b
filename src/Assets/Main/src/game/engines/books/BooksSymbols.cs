/*
 * Integer codes for nine symbols and Kniha, shared by the reel items and the popups, plus a lookup
 * from code to name.
 */
namespace Assets.Main.src.game.engines.books
{
  public static class BooksSymbols
  {
    public const int Acko = 1;
    public const int Kacko = 2;
    public const int Qcko = 3;
    public const int Jecko = 4;
    public const int Desina = 5;
    public const int Vtak = 6;
    public const int Scarabeus = 7;
    public const int Typek = 8;
    public const int Sfinga = 9;
    /// <summary>
    /// Kniha has no sprite in the popup or free-spin mappings, which cover only 1–9.
    /// </summary>
    public const int Kniha = 10;

    /// <summary>
    /// nameof gives the constant's own name, so 7 returns "Scarabeus"; codes outside 1–10 return
    /// "invalid symbol".
    /// </summary>
    public static string GetSymbolString(int symbol)
    {
      switch (symbol)
      {
        case Acko:
          return nameof(Acko);
        case Kacko:
          return nameof(Kacko);
        case Qcko:
          return nameof(Qcko);
        case Jecko:
          return nameof(Jecko);
        case Desina:
          return nameof(Desina);
        case Vtak:
          return nameof(Vtak);
        case Scarabeus:
          return nameof(Scarabeus);
        case Typek:
          return nameof(Typek);
        case Sfinga:
          return nameof(Sfinga);
        case Kniha:
          return nameof(Kniha);
        default:
          return "invalid symbol";
      }
    }
  }
}
