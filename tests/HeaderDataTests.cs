/*
 * Checks that AddInstance calls from two threads at once lose no instance, and that Sort then puts
 * them in reference-name order.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Defiance.SaveSystem;
using Xunit;

namespace Defiance.Tests
{
	public class HeaderDataTests
	{
		[Fact]
		public void AddInstanceFromTwoThreadsKeepsEveryInstanceAndSortOrdersByReferenceName()
		{
			var header = new HeaderData ();
			// Six-digit padding makes string order match number order, so ref000002 sorts before
			// ref000010 and the sorted list equals this array.
			var names = Enumerable.Range (0, 200000).Select (i => "ref" + i.ToString ("D6")).ToArray ();
			var start = new Barrier (2);

			Task.WaitAll (Enumerable.Range (0, 2).Select (thread => Task.Factory.StartNew (() => {
				start.SignalAndWait ();
				// Thread 0 walks the odd indices and thread 1 the even ones, both descending, so
				// every name is added once.
				for (var i = names.Length - 1 - thread; i >= 0; i -= 2)
					header.AddInstance ("type", names[i], SaveInstanceMethod.ToFile);
			}, TaskCreationOptions.LongRunning)).ToArray ());
			header.Sort ();

			Assert.Equal (names, header.instanceFileInfo.Select (x => x.referenceName));
		}
	}
}
