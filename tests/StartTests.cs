// The start.
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void MainLoadsTitleAndGameManagerFadesIn()
	{
		Make<Main>();
		Frames(1);
		Assert.Equal("Title", Scene);
		Assert.Contains("Scene: Title", Output.ToString());

		Make<GameManager>();
		// The fade-in log must not appear 0.4 seconds after GameManager is made, but must by 0.6
		// seconds.
		Seconds(0.4f);
		Assert.DoesNotContain("フェードイン完了", Output.ToString());
		Seconds(0.2f);
		Assert.Contains("フェードイン完了", Output.ToString());
	}
}
