using System.IO;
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
			Assert.True(loc.GetLangStrings(Path.Combine(Application.dataPath, "localization", "English.langfile")));
			Assert.Equal("New game", loc.GetLangString(112));
			Assert.Equal("Easy", loc.GetLangString(55));
			Assert.Null(loc.GetLangString(100000));
		}
	}
}
