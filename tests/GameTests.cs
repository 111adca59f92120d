using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, as Unity's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every menu test.
    /// </summary>
    public MenuTests()
    {
        Host.Start();
    }

    /// <summary>
    /// Gives the first object of the current scene with that name, or null once its scene has been
    /// unloaded.
    /// </summary>
    public static GameObject Find(string name)
    {
        return SceneManager.objects.Find(o => o.name == name);
    }

    /// <summary>
    /// Expects the object to exist and to carry a SpriteRenderer with a sprite set.
    /// </summary>
    public static string SpriteOf(string name)
    {
        return Find(name).GetComponent<SpriteRenderer>().sprite.name;
    }

    [Fact]
    public void MenuOpensWithHowHiddenAndARandomMask()
    {
        Assert.False(Find("HowPanel").activeSelf);
        Assert.True(Find("Mask base").activeSelf);
        foreach (string part in new[] { "beak", "edge", "over", "under" })
        {
            Assert.True(Find("Mask " + part).activeSelf);
            Assert.StartsWith(part + " ", SpriteOf("Mask " + part));
        }
    }

    [Fact]
    public void HowShowsThePanelAndCancelHidesIt()
    {
        Host.Input("OnHowPush");
        Assert.True(Find("HowPanel").activeSelf);
        Host.Input("OnCancelPush");
        Assert.False(Find("HowPanel").activeSelf);
    }

    [Fact]
    public void PlayLoadsTheGameScene()
    {
        GameObject menu = Find("MainMenuController");
        Host.Input("OnPlayPush");
        Assert.True(menu == null);
        Assert.Null(Find("MainMenuController"));
        Assert.NotNull(Find("Maskbird"));
    }

    [Fact]
    public void QuitEndsTheProgramAndAnUnknownLineIsToldAndSkipped()
    {
        TextWriter screen = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // The handlers are looked up on the menu's behaviours. OnAskPush is not among them and is
        // reported. Once OnQuitPush raises quitting, Main stops before reading OnHowPush, so the
        // panel stays hidden.
        Console.SetIn(new StringReader("OnAskPush\nOnQuitPush\nOnHowPush\n"));
        Host.Main();
        Console.SetOut(screen);
        Assert.Contains("No button of this scene is \"OnAskPush\"", output.ToString());
        Assert.True(Host.HasQuit);
        Assert.False(Find("HowPanel").activeSelf);
    }
}

public class GameTests
{
    private static readonly string[] subjects = { "abstract", "food", "nature", "weather" };
    private readonly List<Bird> birds;

    /// <summary>
    /// Presses Play from a fresh menu. The frame after the click runs Start on the game scene's
    /// behaviours before the list of birds is read.
    /// </summary>
    public GameTests()
    {
        Host.Start();
        Host.Input("OnPlayPush");
        birds = Field<List<Bird>>(MaskbirdManager.Instance, "birds");
    }

    /// <summary>
    /// The reading side of Host.Set, for private serialized fields.
    /// </summary>
    private static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    /// <summary>
    /// Gives the sprite name the host builds for a symbol, such as "food 2" for subject 1, specific
    /// 2. Only the first four subject lists are named here.
    /// </summary>
    private static string Name(Symbol symbol)
    {
        return subjects[symbol.subjectId] + " " + symbol.specificId;
    }

    /// <summary>
    /// A symbol button passes subjectId * 10 + specificId. For subject 2, specific 3 that is 23,
    /// which the composing test expects to show "nature 3".
    /// </summary>
    private static void Enter(int slot, int subjectId, int specificId)
    {
        Host.Input("OnInputButtonPush " + slot);
        Host.Input("OnSymbolButtonPush " + (subjectId * 10 + specificId));
    }

    /// <summary>
    /// Fills the slots from 0 in the phrase's order, then asks.
    /// </summary>
    private static void Say(List<Symbol> phrase)
    {
        for (int i = 0; i < phrase.Count; i++)
        {
            Enter(i, phrase[i].subjectId, phrase[i].specificId);
        }
        Host.Input("OnAskPush");
    }

    private void AssertBirdShown(int id)
    {
        // Assert.Same checks that the bird shows the very list held by the manager, not an equal
        // copy.
        Assert.Same(birds[id].targetPhrase, Field<List<Symbol>>(MenuTests.Find("Maskbird").GetComponent<Maskbird>(), "targetPhrase"));
        Assert.Equal("beak " + birds[id].mask.beakId, MenuTests.SpriteOf("Bird mask beak"));
        Assert.Equal("edge " + birds[id].mask.edgeId, MenuTests.SpriteOf("Bird mask edge"));
        Assert.Equal("over " + birds[id].mask.overId, MenuTests.SpriteOf("Bird mask over"));
        Assert.Equal("under " + birds[id].mask.underId, MenuTests.SpriteOf("Bird mask under"));
    }

    /// <summary>
    /// The state of a bird that has not been asked yet: neutral eyes, dots in the first slot and
    /// the other four slots hidden.
    /// </summary>
    private static void AssertResting()
    {
        Assert.Equal("eyes Neutral", MenuTests.SpriteOf("Eyes"));
        Assert.Equal("dots", MenuTests.SpriteOf("Response 0"));
        for (int i = 1; i < 5; i++)
        {
            Assert.False(MenuTests.Find("Response " + i).activeSelf);
        }
    }

    [Fact]
    public void GameOpensOnBirdZeroWithTheGoalMaskHidden()
    {
        Assert.Equal(5, birds.Count);
        Assert.All(birds, bird => Assert.Equal(5, bird.targetPhrase.Count));
        AssertBirdShown(0);
        AssertResting();
        foreach (string part in new[] { "base", "beak", "edge", "over", "under" })
        {
            Assert.False(MenuTests.Find("Goal mask " + part).activeSelf);
        }
    }

    [Fact]
    public void QuitAsksForConfirmation()
    {
        GameObject panel = MenuTests.Find("QuitConfirmPanel");
        Assert.False(panel.activeSelf);
        Host.Input("OnQuitPush");
        Assert.True(panel.activeSelf);
        Host.Input("OnQuitCancelPush");
        Assert.False(panel.activeSelf);
        Assert.False(Host.HasQuit);
        Host.Input("OnQuitConfirmPush");
        Assert.True(Host.HasQuit);
    }

    [Fact]
    public void FlipperFlipsAfterFiveSecondsThenAfterOneToTen()
    {
        SpriteRenderer flipper = MenuTests.Find("Flipper").GetComponent<SpriteRenderer>();
        // "wait 4" runs 4 / (1/64) = 256 frames, and "wait 1" runs 64 more, so the first flip
        // lands between 4 and 5 seconds.
        Host.Input("wait 4");
        Assert.False(flipper.flipX);
        Host.Input("wait 1");
        Assert.True(flipper.flipX);
        // One frame of "wait 1" has already run since the flip.
        int frames = 1;
        // The cap of 1000 frames, about 15.6 s, ends the loop if the flipper never flips back.
        while (flipper.flipX && frames < 1000)
        {
            SceneManager.RunFrame(Host.FrameTime);
            frames++;
        }
        // The interval is counted in frames. One extra frame of slack allows for a draw at the top
        // of the range.
        Assert.InRange(frames * Host.FrameTime, 1f, 10f + Host.FrameTime);
    }

    [Fact]
    public void ComposingMovesTheMarkerAndShowsTheSymbol()
    {
        Host.Input("OnInputButtonPush 2");
        Assert.Equal(MenuTests.Find("Input 2").transform.position, MenuTests.Find("Selection").transform.position);
        Host.Input("OnSymbolButtonPush 23");
        Assert.Equal("nature 3", MenuTests.Find("Input 2").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void AskingAnswersSlotBySlotAndSetsTheEyes()
    {
        Host.Input("OnAskPush");
        Assert.Equal("eyes What", MenuTests.SpriteOf("Eyes"));
        for (int i = 0; i < 5; i++)
        {
            Assert.StartsWith("what ", MenuTests.SpriteOf("Response " + i));
        }

        // Right, right subject with the wrong specific, wrong subject, empty, right: a score of 0.
        List<Symbol> target = birds[0].targetPhrase;
        Enter(0, target[0].subjectId, target[0].specificId);
        Enter(1, target[1].subjectId, (target[1].specificId + 1) % 4);
        Enter(2, (target[2].subjectId + 1) % 4, target[2].specificId);
        Enter(4, target[4].subjectId, target[4].specificId);
        Host.Input("OnAskPush");
        Assert.Equal("eyes Neutral", MenuTests.SpriteOf("Eyes"));
        Assert.Equal(Name(target[0]), MenuTests.SpriteOf("Response 0"));
        Assert.StartsWith(subjects[target[1].subjectId] + " ", MenuTests.SpriteOf("Response 1"));
        // A slot with the right subject but the wrong specific gets a hint from the same subject
        // that is never the specific the player entered.
        Assert.NotEqual(subjects[target[1].subjectId] + " " + (target[1].specificId + 1) % 4, MenuTests.SpriteOf("Response 1"));
        Assert.StartsWith("what ", MenuTests.SpriteOf("Response 2"));
        Assert.StartsWith("what ", MenuTests.SpriteOf("Response 3"));
        Assert.Equal(Name(target[4]), MenuTests.SpriteOf("Response 4"));

        // Slots 1 and 2 are still wrong after this, and the test expects the HUH eyes for this
        // mix.
        Enter(3, target[3].subjectId, target[3].specificId);
        Host.Input("OnAskPush");
        Assert.Equal("eyes HUH", MenuTests.SpriteOf("Eyes"));
    }

    [Fact]
    public void SwitchingShowsEachBirdAndAFinishedOneItsPhrase()
    {
        // Right goes from bird 0 to bird 4, and Left then walks 4, 0, 1, so the index wraps around
        // the five birds.
        Host.Input("OnRightPush");
        AssertBirdShown(4);
        Host.Input("OnLeftPush");
        Host.Input("OnLeftPush");
        AssertBirdShown(1);
        Say(birds[1].targetPhrase);
        Host.Input("OnLeftPush");
        AssertBirdShown(2);
        AssertResting();
        // Returning to the finished bird shows happy eyes and its whole target phrase, not the
        // resting state.
        Host.Input("OnRightPush");
        Assert.Equal("eyes Happy", MenuTests.SpriteOf("Eyes"));
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(Name(birds[1].targetPhrase[i]), MenuTests.SpriteOf("Response " + i));
        }
    }

    [Fact]
    public void EachFinishedBirdRevealsOneMorePartOfTheGoalMaskOnce()
    {
        // The goal mask's parts in the order they are revealed, one for each finished bird.
        string[] order = { "base", "beak", "over", "under", "edge" };
        for (int id = 0; id < 5; id++)
        {
            Say(birds[id].targetPhrase);
            Assert.Equal("eyes Happy", MenuTests.SpriteOf("Eyes"));
            // Asking a finished bird again must not reveal a further part, so only parts up to id
            // are shown.
            Host.Input("OnAskPush");
            for (int part = 0; part < 5; part++)
            {
                Assert.Equal(part <= id, MenuTests.Find("Goal mask " + order[part]).activeSelf);
            }
            Host.Input("OnLeftPush");
        }
    }

    [Fact]
    public void ANearHintNeverRepeatsTheSpecificItAvoids()
    {
        // Covers 4 subjects × 4 avoided specifics, with 50 draws each, because the picks are
        // random.
        for (int subjectId = 0; subjectId < 4; subjectId++)
        {
            for (int avoid = 0; avoid < 4; avoid++)
            {
                for (int i = 0; i < 50; i++)
                {
                    int specificId = SymbolManager.Instance.GetRandomSymbolForSubject(subjectId, avoid);
                    Assert.NotEqual(avoid, specificId);
                    Assert.InRange(specificId, 0, 3);
                }
            }
        }
    }

    [Fact]
    public void DisplayMaskHidesAPartWhoseIdIsMinusOne()
    {
        // Calls the generator directly on the bird's mask, with no click and no frame.
        MenuTests.Find("Bird mask").GetComponent<MaskGenerator>().DisplayMask(new Mask { beakId = -1, edgeId = 1, overId = 2, underId = 3 });
        Assert.False(MenuTests.Find("Bird mask beak").activeSelf);
        Assert.Equal("edge 1", MenuTests.SpriteOf("Bird mask edge"));
        Assert.Equal("over 2", MenuTests.SpriteOf("Bird mask over"));
        Assert.Equal("under 3", MenuTests.SpriteOf("Bird mask under"));
    }
}
