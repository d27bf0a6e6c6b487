/*
 * Plain data substrate holding a hole's starting colour, current colour and extra-point flag.
 */
namespace Match3Engine
{
    public class LizardHole : Substrate
    {
        public bool plus = false;
        public int firstColor = -1;
        public int color = 0;

        public void Initialize(int startCol, int col, bool extraPoint)
        {
            this.firstColor = startCol;
            this.color = col;
            this.plus = extraPoint;
        }
    }
}
