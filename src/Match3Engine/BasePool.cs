/*
 * Declares an empty BasePool class with no members or behaviour.
 */
namespace Match3Engine
{
    public class BasePool 
    {
	
    }
}
