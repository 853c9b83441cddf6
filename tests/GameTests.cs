/*
 * xUnit tests that play the game through Program's commands, the way a player types them. Each
 * test boots the menu scene, loads a level with a button command, clicks cards by their screen
 * number and waits whole frames. It then checks component fields, the text of Program.Screen, the
 * active scene and Host flags. The helpers find the first component of a type among Host.objects
 * and pick two cards with different ids for a mismatch.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class: the stand-in's state is static, so the tests run one after another.
public class GameTests
{
    /// <summary>
    /// Boot queues scene 0 again, so the next frame removes every object left by the previous test.
    /// </summary>
    public GameTests() { Program.Boot(); }

    /// <summary>
    /// Returns the first match in Host.objects order and throws when there is none.
    /// </summary>
    static T Find<T>() { return Host.objects.Select(o => o.GetComponent<T>()).First(c => c != null); }

    /// <summary>
    /// Turns a card into its 1-based position in Cards(), the number that click takes.
    /// </summary>
    static void Click(MemoryCard card) { Program.Command("click " + (Array.IndexOf(Program.Cards(), card) + 1)); }

    static MemoryCard[] Mismatched()
    {
        var cards = Program.Cards();
        // Pairs the first card with the first card of another id. This needs a deal with at least
        // two ids, or First throws.
        return new[] { cards[0], cards.First(c => c.id != cards[0].id) };
    }

    [Fact]
    public void LevelAndToMenuSwapTheMenuPanels()
    {
        Assert.Contains("shown: MainMenuUI\n", Program.Screen());
        Program.Command("Level");
        Assert.Contains("shown: LevelMenuUI\n", Program.Screen());
        Program.Command("ToMenu");
        Assert.Contains("shown: MainMenuUI\n", Program.Screen());
    }

    [Fact]
    public void PlayButtonsLoadTheirLevelThroughTheFade()
    {
        Program.Command("Play");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Program.Boot();
        Program.Command("Play3");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void EachDealHoldsEightFaceDownCardsInPairs()
    {
        var names = new[] { "bombcard", "rocketcard", "starcard" };
        Program.Command("Play");
        for (int deal = 0; deal < 2; deal++)
        {
            var cards = Program.Cards();
            Assert.Equal(8, cards.Length);
            Assert.All(cards, c => Assert.True(Program.FaceDown(c)));
            // A card's id indexes the sprite names, so id 0 must show bombcard.
            Assert.All(cards, c => Assert.Equal(names[c.id], c.GetComponent<SpriteRenderer>().sprite.name));
            Assert.All(cards.GroupBy(c => c.id), g => Assert.Equal(0, g.Count() % 2));
            // Clicking in id order turns up each pair together, which clears the grid. The
            // one-second wait lets the test find a second deal of eight cards.
            foreach (var card in cards.OrderBy(c => c.id)) Click(card);
            Program.Command("wait 1");
        }
    }

    [Fact]
    public void OnlyAFaceDownCardFlipsAndNotWhileTwoWait()
    {
        Program.Command("Play");
        var pair = Mismatched();
        var third = Program.Cards().First(c => c != pair[0] && c != pair[1]);
        Click(pair[0]);
        // Clicking the same card twice must not count as a second pick.
        Click(pair[0]);
        Assert.False(Program.FaceDown(pair[0]));
        Click(pair[1]);
        // The third card is clicked while two cards are up, and the test expects that click to
        // change nothing.
        Click(third);
        Program.Command("wait 0.5");
        Assert.All(Program.Cards(), c => Assert.True(Program.FaceDown(c)));
        // A mismatch leaves Pinkie's health at 100.
        Assert.Equal(100, Find<Pinkie>().curHealth);
    }

    [Fact]
    public void EachMatchRemovesThePairAndHitsPinkieByItsMulti()
    {
        Program.Command("Play");
        Program.Command("wait 5");
        var pinkie = Find<Pinkie>();
        var cards = Program.Cards().OrderBy(c => c.id).ToArray();
        for (int i = 0; i < cards.Length; i += 2)
        {
            var health = pinkie.curHealth;
            Click(cards[i]);
            Click(cards[i + 1]);
            // Id 0 must cost Pinkie 10 health and id 2 must cost 30, which is 10 times id + 1.
            Assert.Equal(health - 10 * (cards[i].id + 1), pinkie.curHealth);
        }
        Assert.True(pinkie.time < 1);
        // The matched cards still exist right after the last click and must be gone after half a
        // second.
        Assert.True(cards[7] != null);
        Program.Command("wait 0.5");
        Assert.All(cards, c => Assert.True(c == null));
    }

    [Fact]
    public void AMismatchCostsCmcAndTurnsTheCardsBack()
    {
        Program.Command("Play");
        var pair = Mismatched();
        Click(pair[0]);
        Click(pair[1]);
        Program.Command("wait 0.5");
        Assert.Equal(90, Find<CMC>().curHealth);
        Assert.All(pair, c => Assert.True(Program.FaceDown(c)));
    }

    [Fact]
    public void TheEnemyTimerCountsDownHitsAtTenAndPauses()
    {
        Program.Command("Play");
        var cmc = Find<CMC>();
        var pinkie = Find<Pinkie>();
        Program.Command("wait 9.5");
        // The 0.5f is joined in the current culture's number format.
        Assert.Contains("timetillattack: До атаки: " + 0.5f + "\n", Program.Screen());
        Assert.Equal(100, cmc.curHealth);
        // The frame that brings the timer to exactly 10 fires it.
        Program.Command("wait 0.25");
        Assert.Equal(90, cmc.curHealth);
        Program.Command("pause");
        var time = pinkie.time;
        Program.Command("wait 9.5");
        // After 9.5 more seconds of commands, the timer must not have moved.
        Assert.Equal(time, pinkie.time);
        Program.Command("wait 1");
        Assert.True(pinkie.time > time);
    }

    [Fact]
    public void HealthAtZeroShowsWinOrLose()
    {
        Program.Command("Play");
        // Setting health directly and running one frame checks how the scene reacts to zero
        // health, whatever set it.
        Find<Pinkie>().curHealth = 0;
        Program.Command("wait 0.25");
        Assert.Contains("shown: WinUI\n", Program.Screen());
        Program.Command("Restart");
        Find<CMC>().curHealth = 0;
        Program.Command("wait 0.25");
        Assert.Contains("shown: LoseUI\n", Program.Screen());
    }

    [Fact]
    public void ThePauseMenuPausesRestartsAndLeaves()
    {
        Program.Command("Play2");
        Program.Command("press Pause");
        // Pause must drop timeScale to 0 and show only PauseUI.
        Assert.Contains("scene 2, timeScale 0\nshown: PauseUI\n", Program.Screen());
        Program.Command("press Pause");
        Assert.Contains("timeScale 1\nshown: \n", Program.Screen());
        Program.Command("press Pause");
        Program.Command("Resume");
        Assert.Contains("timeScale 1\nshown: \n", Program.Screen());
        var cmc = Find<CMC>();
        Program.Command("Restart");
        // Restart must destroy the old CMC, which then compares equal to null, and reload the same
        // scene, index 2.
        Assert.True(cmc == null);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Program.Command("press Pause");
        Program.Command("MainMenu");
        Assert.Contains("scene 0, timeScale 1\n", Program.Screen());
        Program.Command("Quit");
        Assert.True(Host.quit);
    }
}
