/*
 * Holds one IDrop, set once by the constructor and exposed read-only as Data.
 */
namespace JallaLin
{
	internal class DropData
	{
		private readonly IDrop data;

		public DropData(IDrop data)
		{
			this.data = data;
		}

		public IDrop Data
		{
			get { return data; }
		}
	}
}
