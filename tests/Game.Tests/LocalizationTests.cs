/*
 * Checks localization: a language file from the data folder answers string lookups by index, and
 * the Video page's quality arrow changes the quality level name that is shown.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LocalizationTests
	{
		[Fact]
		public void LanguageFileBlocksBecomeStringsByIndex()
		{
			var go = new GameObject("loc");
			var loc = (Localization)go.AddComponent(typeof(Localization));
			// GetLangStrings reports success as a bool and must run before any GetLangString call,
			// because lookups read from the blocks it loaded.
			Assert.True(loc.GetLangStrings(Path.Combine(Application.dataPath, "localization", "English.langfile")));
			Assert.Equal("New game", loc.GetLangString(112));
			Assert.Equal("Easy", loc.GetLangString(55));
			// An index past the file's entries gives null rather than throwing.
			Assert.Null(loc.GetLangString(100000));
		}

		[Fact]
		public void SettingsNameTheQualityLevels()
		{
			Play.Fresh();
			Play.Frames(2);
			Play.Mouse("Technical/menuItems/mainmenu_Settings");
			Play.Click("Video");
			Assert.True(Play.Shows("Fast"));
			// The quality's right arrow, after the resolution's two: from level 1 to level 3.
			GUI.ClickAt(GUI.Drawn.Select((r, i) => (r, i)).Where(x => x.r.tooltip == "ButtonOn").ElementAt(3).i);
			Play.Frames(2);
			Assert.True(Play.Shows("Good") && !Play.Shows("Fast"));
			Assert.Empty(Engine.Errors);
		}
	}
}
