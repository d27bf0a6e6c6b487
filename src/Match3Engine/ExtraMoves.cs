/*
 * Goods item carrying a number of extra moves in Count.
 */
namespace Match3Engine {
	public class ExtraMoves : Goods
	{

		public int Count;
	}
}
