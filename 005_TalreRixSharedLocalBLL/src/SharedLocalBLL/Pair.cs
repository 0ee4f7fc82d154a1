/*
 * Holds two values of any types, fixed once the constructor sets them.
 */
namespace TalreRix.SharedLocalBLL
{
	public class Pair<T1, T2>
	{
		public readonly T1 Value1;

		public readonly T2 Value2;

		public Pair(T1 value1, T2 value2)
		{
			Value1 = value1;
			Value2 = value2;
		}
	}
}
