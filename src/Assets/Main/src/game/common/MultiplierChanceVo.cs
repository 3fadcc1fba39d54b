/*
 * Holds a float multiplier together with a count and a sum count, which defaults to zero when not
 * given.
 */
namespace Assets.Main.src.game.common
{
    [System.Serializable]
    public class MultiplierChanceVo
    {
        public float Multiplier;
        public int Count;
        public int SumCount;

        public MultiplierChanceVo(float multiplier, int count, int sumCount = 0)
        {
            Multiplier = multiplier;
            Count = count;
            SumCount = sumCount;
        }

    }
}
