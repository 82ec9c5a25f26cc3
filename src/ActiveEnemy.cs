/*
 * Pairs an enemy's numeric ID with a flag marking it active.
 */
namespace Damaged
{
	public class ActiveEnemy
	{
		public uint ID;
		public bool active;
	}
}
