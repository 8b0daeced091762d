/*
 * Checks that progress survives a save and load through Game1. Each test first points storage at a
 * new temp folder through XDG_DATA_HOME and clears Game1.device and highScoresAvailable. One test
 * sets many Score fields, saves, resets and loads, then expects every value back. The other loads
 * from an empty folder and expects Score untouched.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using QuabeNix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PuyoDefense.Tests
{
    // Progress goes to save.lst in the "Jurassic" container and comes back into Score.
    public class SaveLoadTests
    {
        static string NewStorageFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "puyo-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            // Clearing the device makes the next save or load open storage under the new folder,
            // as the file check below expects.
            Game1.device = null;
            Game1.highScoresAvailable = false;
            return folder;
        }

        [Fact]
        public void SavedProgressLoadsBackIntoScore()
        {
            string folder = NewStorageFolder();
            Score.resetGame();
            Score.level = 21;
            Score.normalLevelCounter = 18;
            Score.maxColors = 13;
            Score.tutorialViewed = true;
            Score.score = 4321;
            Score.difficulty = 1;
            Score.invertedAxis = true;
            Score.Achievement[3] = true;
            Score.unlockedGems[0] = true;
            Score.unlockedMiniGames[6] = true;
            Game1.SaveHighScores();
            Assert.True(File.Exists(Path.Combine(folder, "PuyoDefense", "Jurassic", "save.lst")));

            Score.resetGame();
            // Set to false by hand, so the later assert can pass only through loading.
            Score.invertedAxis = false;
            // Cleared again so loading opens the folder afresh rather than reusing the handle from
            // the save.
            Game1.device = null;
            Game1.LoadHighScores();

            Assert.True(Game1.highScoresAvailable);
            Assert.Equal(21, Score.level);
            Assert.Equal(18, Score.normalLevelCounter);
            Assert.Equal(13, Score.maxColors);
            Assert.True(Score.tutorialViewed);
            Assert.Equal(4321, Score.score);
            Assert.Equal(1, Score.difficulty);
            Assert.True(Score.invertedAxis);
            Assert.True(Score.Achievement[3]);
            Assert.True(Score.unlockedGems[0]);
            Assert.True(Score.unlockedMiniGames[6]);
            Score.resetGame();
        }

        [Fact]
        public void WithoutSaveFileScoreStaysAndNothingIsAvailable()
        {
            NewStorageFolder();
            Score.resetGame();
            Score.level = 3;
            // The fresh folder holds no save.lst, so the level set above stays and nothing is
            // marked available.
            Game1.LoadHighScores();
            Assert.False(Game1.highScoresAvailable);
            Assert.Equal(3, Score.level);
            // Score is static and shared with the other tests, so it is left reset.
            Score.resetGame();
        }
    }
}
