using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProEdit2.Tests
{
	public class SmokeTests
	{
		[Fact]
		public void PageShows()
		{
			Browser b = new Browser();
			string html = b.Get();
			System.IO.File.WriteAllText("/tmp/smoke.html", html ?? b.Last.Text);
			Assert.Contains("This trial version of ProEdit2 has expired", html);
		}
	}
}
