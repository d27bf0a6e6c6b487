/*
 * Base for load steps: an RSG promise that a subclass's Do starts and later resolves.
 */
using RSG;

public abstract class GameLoadOperation : Promise, IGameLoadOperation
{
	public abstract void Do();
}
