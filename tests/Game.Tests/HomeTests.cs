/*
 * Seeds stored progress before the home screen opens: three stars on level 1 of Chapter1, and
 * level 2 unlocked. The test then checks how that progress is drawn, with one page per chapter
 * plus one, chapter locks, level locks, medals and button states. Selecting chapter index 2
 * afterwards switches the mode to Chapter3, whose first level shows locked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class HomeTests
    {
        [Fact]
        public void HomeShowsChapterPagesLocksAndMedalsFromStoredStars()
        {
            using (GameRun game = new GameRun())
            {
                // The key joins the chapter name, KEY_LEVELSTARS and level number 1. Its 3 stars
                // should show as the Medal3 badge.
                PlayerPrefs.SetInt("Chapter1" + RALVENIXGameConstants.KEY_LEVELSTARS + 1, 3);
                ScoreManager.UnlockLevel(GameMode.Chapter1, 2);
                game.Home();

                Transform pages = Host.Player.Named("Chapters").transform;
                // With 5 chapters there would be 6 page children, and child 2 carries
                // GetChapterName(2).
                Assert.Equal(RALVENIXGameConstants.NUM_CHAPTERS + 1, pages.childCount);
                Assert.Equal(RALVENIXGameConstants.GetChapterName(2), pages.GetChild(2).GetComponentInChildren<Text>().text);
                Assert.False(pages.GetChild(0).Find("ChapterLockedTrigger").gameObject.activeSelf);
                Assert.True(pages.GetChild(2).Find("ChapterLockedTrigger").gameObject.activeSelf);

                Transform level1 = Host.Player.Named("Level1").transform, level2 = Host.Player.Named("Level2").transform, level3 = Host.Player.Named("Level3").transform;
                Assert.False(level1.Find("LockIcon").gameObject.activeSelf);
                Assert.True(level1.Find("RewardBadge").gameObject.activeSelf);
                Assert.Equal("Medal3", level1.Find("RewardBadge").GetComponent<Image>().sprite.name);
                Assert.False(level2.Find("RewardBadge").gameObject.activeSelf);
                // Level2 is unlocked but unplayed, so it is clickable and shows no badge, while
                // locked Level3 is not clickable.
                Assert.True(level2.GetComponent<Button>().interactable);
                Assert.True(level3.Find("LockIcon").gameObject.activeSelf);
                Assert.False(level3.GetComponent<Button>().interactable);

                game.Run("call ChapterSelect.SelectChapter 2", "frames 1");
                Assert.Equal(GameMode.Chapter3, RALVENIXGameConstants.gameMode);
                // In Chapter3 nothing is stored, so even level 1 shows its lock.
                Assert.True(level1.Find("LockIcon").gameObject.activeSelf);
                Assert.DoesNotContain("Exception", game.Output.ToString());
            }
        }
    }
}
