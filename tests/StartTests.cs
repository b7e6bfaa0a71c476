/*
 * Starts a session from Session.returning with coins, stars and scores saved, and checks that the
 * title's labels show those values after Session.toTitle. The stars shown are 3 + 2 = 5.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void nextOnSceneZeroOpensTheTitleWithItsLabelsFilled()
	{
		Session s = new Session(Session.returning + "coin=250\nstar_1=3\nstar_2=2\nmultiPoint=4\nclassicBest=900\n");
		Assert.StartsWith("scene MORE", s.output);

		string shown = s.run(Session.toTitle + "\nshow");
		Assert.Contains("scene TITLE", shown);
		Assert.Contains("starCountTxt \"5\"", shown);
		Assert.Contains("multiPointTxt \"4\"", shown);
		Assert.Contains("coinCountTxt \"250\"", shown);
		Assert.Contains("classicScoreTxt \"900\"", shown);
		Assert.DoesNotContain("dailyPanel", shown);
	}
}
