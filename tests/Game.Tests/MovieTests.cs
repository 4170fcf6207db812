/*
 * Tests MovieHelper on a movie box built by Scene, where each test sets its own fields before the
 * chapter starts. Shows makes an action that reveals a named object, and Shown reads whether that
 * object is visible. Taps are expected to toggle playback and run the matching action set. A start
 * delay should show and play the movie only once it has elapsed.
 */
using UnityEngine;
using Xunit;

public class MovieTests : StoryTest
{
	MovieHelper movie; MobileMovieTexture mmt;

	void Scene(System.Action<MovieHelper> set) => Chapter(() =>
	{
		movie = Box("Movie", Vector3.zero, 2, typeof(MovieHelper)).GetComponent<MovieHelper>();
		mmt = movie.GetComponent<MobileMovieTexture>();
		set(movie);
	});
	static ActionOnHelper Shows(string name) => new ActionOnHelper { ShowObjects = new[] { SH(name) } };
	static bool Shown(string name) => GameObject.Find(name).GetComponent<ShowHide>().Visible;

	[Fact]
	public void TapTogglesPlayAndTheEndRunsItsActions()
	{
		Scene(m =>
		{
			m.GetComponent<ShowHide>().Visible = true;
			m.ActionsWhenMovieNotPlaying = Shows("Started");
			m.ActionsWhileMoviePlaying = Shows("Stopped");
			m.ActionsAfterPlay = Shows("After");
		});
		Tap(movie.gameObject);
		Assert.True(mmt.isPlaying && Shown("Started"));
		Tap(movie.gameObject);
		// The second tap stops the movie without running the end-of-play actions.
		Assert.True(!mmt.isPlaying && Shown("Stopped") && !Shown("After"));
		Tap(movie.gameObject);
		Engine.Run(1.1f);
		// The third tap starts a second play, which ends within 1.1 s and shows "After".
		Assert.Equal(2, mmt.PlayCount);
		Assert.True(Shown("After"));
		Assert.Empty(Engine.Errors);
	}

	// A start delay shows the movie's hotspot (and starts it) when it runs out, with its own actions.
	[Fact]
	public void StartDelayShowsAndPlays()
	{
		Scene(m => { m.PlatAtLevelStart = m.PlayAtStartDelay = true; m.StartDelay = 2; m.ActionsForStartDelay = Shows("Delayed"); });
		Engine.Run(1);
		// Nothing has played 1 s into the 2 s delay.
		Assert.Equal(0, mmt.PlayCount);
		Engine.Run(1.1f);
		Assert.True(mmt.isPlaying && movie.GetComponent<ShowHide>().Visible);
		Assert.True(Shown("Delayed"));
		Assert.Empty(Engine.Errors);
	}
}
