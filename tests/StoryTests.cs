// Jobs 24-25: chapters and dialogue.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks chapter progression and dialogue by building the scene pieces that the chapter and chat
/// scripts look up, then stepping the engine and reading results back. Inactive makes each
/// component on a switched-off object, so its fields can be set before it wakes. Player and
/// MessageCanvas assemble the shared player and message canvas. The tests poke the scripts with
/// SendMessage or direct calls, then check save data, which chapter objects are active, animator
/// triggers and the bubble texts that Bubbles collects. Most tests also assert that the engine
/// logged no exceptions.
/// </summary>
public class StoryTests : GameTest
{
    /// <summary>
    /// The object starts inactive, so Awake and OnEnable of T run only when the caller activates
    /// go, after it has filled T's fields.
    /// </summary>
    static T Inactive<T>(string name, out GameObject go) where T : Component
    {
        go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>The player object as the chapter scripts reach it: MainPlayer, its actor and the SLiza form.</summary>
    static MainPlayer Player()
    {
        // Every part is added while the object is off, so MainPlayer and SLizaSystem wake only
        // after the stub is flagged as the main player. The stub and its IK helper are disabled,
        // so Unity skips their OnEnable and per-frame updates.
        var stub = Inactive<ActorPlayerStub>("Player", out var go);
        stub.enabled = false;
        stub.isMainPlayer = true;
        stub.ikBipedHelper = go.AddComponent<IK_BipedHelper>();
        stub.ikBipedHelper.enabled = false;
        go.AddComponent<CharacterController>();
        go.AddComponent<SLizaSystem>();
        var player = go.AddComponent<MainPlayer>();
        go.SetActive(true);
        return player;
    }

    [Fact]
    public void Chapter1TrapOpensAndItsEndSavesChapter2()
    {
        var player = Player();
        var chapters = Inactive<ChapterSystem>("ChapterSystem", out var cg);
        // The swapper gets an empty contents array, so there is nothing for it to swap when the
        // chapter changes.
        cg.AddComponent<MaterialTextureSwapper>().contents = new MaterialContent[0];
        // Index 0 stands for chapter 1 and index 1 for chapter 2, as the asserts below read them.
        chapters.chapterObjs = new[] { new GameObject("Chapter1"), new GameObject("Chapter2") };
        cg.SetActive(true);
        var trap = Inactive<Chapter1Trap>("Trap", out var tg);
        trap.trapdoors = new GameObject("Trapdoors").transform;
        trap.animator = tg.AddComponent<Animator>();
        var box = tg.AddComponent<BoxCollider>();
        tg.SetActive(true);
        // One step wakes the chapter system; the test expects only the first chapter's object to
        // be showing.
        Engine.Step();
        Assert.True(chapters.chapterObjs[0].activeSelf);
        Assert.False(chapters.chapterObjs[1].activeSelf);

        // The trap is handed the player's CharacterController as the entering collider and is
        // expected to set setOpen and switch off its own box collider.
        trap.SendMessage("OnTriggerEnter", player.GetComponent<CharacterController>());
        Assert.True(trap.animator.IsTriggerSet("setOpen"));
        Assert.False(box.enabled);

        // Completing chapter 1 is expected to save chapter 2, swap which chapter object is active
        // and allow the SLiza form on the player's actor.
        trap.FlagChapter1Complete();
        Assert.Equal(2, CurrentSaveData.GetInt("CHAPTER"));
        Assert.Equal(2, ChapterSystem.GetCurrentChapter());
        Assert.False(chapters.chapterObjs[0].activeSelf);
        Assert.True(chapters.chapterObjs[1].activeSelf);
        Assert.True(player.GetComponent<ActorPlayerStub>().isSlizaModePossible);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PyramidChapter2ContainerAnswersOnceTheIntroIsOver()
    {
        var room = Inactive<Piramid_Chapter2_New>("Chapter2Room", out var go);
        room.predoor = new GameObject("Predoor");
        // The predoor starts inactive, so its activation by the trigger can be seen.
        room.predoor.SetActive(false);
        room.chapter2Animator = go.AddComponent<Animator>();
        go.SetActive(true);
        Engine.Step();

        // OnTriggerEnter is sent with no argument; the room is expected to show the predoor and
        // set PlayerEnteredRoom.
        room.SendMessage("OnTriggerEnter");
        Assert.True(room.predoor.activeSelf);
        Assert.True(room.chapter2Animator.IsTriggerSet("PlayerEnteredRoom"));
        // A press during the intro is ignored, so no PlayerPressedContainer trigger is set yet.
        room.PlayerPressedContainer();
        Assert.False(room.chapter2Animator.IsTriggerSet("PlayerPressedContainer"));

        // After 2.1 seconds the intro is over and the same press is expected to set the trigger.
        Engine.Run(2.1f);
        room.PlayerPressedContainer();
        Assert.True(room.chapter2Animator.IsTriggerSet("PlayerPressedContainer"));
    }

    /// <summary>
    /// Gives the child a RectTransform, so T sits in the parent's UI layout; the bubble uses this
    /// for its background image and its text.
    /// </summary>
    static T UiChild<T>(GameObject parent, string name) where T : Component
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        child.AddComponent<RectTransform>();
        return child.AddComponent<T>();
    }

    /// <summary>StringMap, a main camera and the MessageLiveSystem canvas with its bubble prefab, as a level holds them.</summary>
    static MessageLiveSystem MessageCanvas()
    {
        // StringMap and a camera tagged MainCamera exist before the message canvas is activated.
        Make<StringMap>();
        var cam = Make<Camera>("Main Camera");
        cam.tag = "MainCamera";
        var system = Inactive<MessageLiveSystem>("MessageCanvas", out var go);
        system.canvasRect = go.AddComponent<RectTransform>();
        // The bubble prefab is built as an asset. Its MessageLive is not a trigger and has its
        // background image and text as UI children.
        system.messageRef = Engine.CreateAsset("Bubble", g =>
        {
            g.AddComponent<RectTransform>();
            var live = g.AddComponent<MessageLive>();
            live.isTrigger = false;
            live.bgTransform = UiChild<Image>(g, "Bg");
            live.text = UiChild<Text>(g, "Text");
        });
        go.SetActive(true);
        return system;
    }

    static string[] Bubbles(MessageLiveSystem system) =>
        system.GetComponentsInChildren<MessageLive>().Select(m => m.text.text.Trim()).ToArray();

    [Fact]
    public void ChatShowsEveryLineOfItsSequenceThenEnds()
    {
        var system = MessageCanvas();
        var speaker = Inactive<MessageLive>("LizaMessage", out var lg);
        var chat = Inactive<MessageSystem>("Chat", out var cg);
        // The chat's speaker object is never activated; only the bubbles under the canvas are read
        // back.
        chat.messageForMS = speaker;
        chat.whenChatEnds = new UnityEngine.Events.UnityEvent();
        bool ended = false;
        chat.whenChatEnds.AddListener(() => ended = true);
        cg.SetActive(true);

        var lines = new[] { "The database is behind this terminal.", "Then let's open it.", "Stand back." };
        var shown = new List<string>();
        // Steps up to 900 frames, or until whenChatEnds fires. Each frame it appends any chat line
        // now in a bubble, unless that line equals the last one recorded. A line that stays up for
        // many frames is therefore recorded once, and the list must match the three lines in
        // order.
        for (int i = 0; i < 900 && !ended; i++)
        {
            Engine.Step();
            shown.AddRange(Bubbles(system).Where(t => lines.Contains(t) && shown.LastOrDefault() != t));
        }

        Assert.True(ended);
        // Ending the chat is expected to deactivate the chat object as well.
        Assert.False(cg.activeSelf);
        Assert.Equal(lines, shown);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ABubbleAlreadyShownGetsNoSecondCopy()
    {
        var system = MessageCanvas();
        var speaker = Inactive<MessageLive>("LizaMessage", out var lg);
        system.messageForMS = speaker;
        lg.SetActive(true);
        // Once the speaker wakes, the canvas is expected to hold exactly one bubble already.
        Assert.Single(system.GetComponentsInChildren<MessageLive>());

        // Asking again for a line that a bubble already shows must not add a bubble: three seconds
        // later there is still only one, with that text.
        MessageLiveSystem.ShowMessageFromKey("CHAPTER4_C0_1", 2);
        Engine.Run(3f);
        Assert.Equal(new[] { "Then let's open it." }, Bubbles(system));
    }

    [Fact]
    public void PyramidChapter2EventRunsOnceAndTheChapterSwapSkipsUnsetMaterials()
    {
        Player();
        var chapters = Inactive<ChapterSystem>("ChapterSystem", out var cg);
        var texture = new Texture2D(1, 1);
        var material = new Material((Shader)null);
        // The first swapper entry is left at its defaults with no material; the second maps a
        // material to a texture.
        cg.AddComponent<MaterialTextureSwapper>().contents = new[] { new MaterialContent(), new MaterialContent { material = material, originalImage = texture } };
        chapters.chapterObjs = new[] { new GameObject("Chapter1"), new GameObject("Chapter2"), new GameObject("Chapter3") };
        cg.SetActive(true);
        var room = Inactive<Piramid_Chapter2>("Chapter2Room", out var go);
        room.containerBall = new GameObject("Container");
        room.chapter2Animator = go.AddComponent<Animator>();
        go.SetActive(true);
        // Waking the chapter system runs the swap. The unset entry must pass without an exception,
        // and the set one gets its texture back as mainTexture.
        Engine.Step();
        Assert.Empty(Engine.Exceptions);
        Assert.Same(texture, material.mainTexture);

        room.SendMessage("OnTriggerEnter");
        Engine.Run(2.1f);
        room.PlayerPressedContainer();
        // A press after the intro completes chapter 2: chapter 3 is saved and the third chapter
        // object, index 2, becomes active.
        Assert.Equal(3, CurrentSaveData.GetInt("CHAPTER"));
        Assert.True(chapters.chapterObjs[2].activeSelf);

        // Clearing both triggers lets a second pass show whether the room reacts again. It is
        // expected to set neither, because its event runs once.
        room.chapter2Animator.ResetTrigger("PlayerEnteredRoom");
        room.chapter2Animator.ResetTrigger("PlayerPressedContainer");
        room.SendMessage("OnTriggerEnter");
        Engine.Run(2.1f);
        room.PlayerPressedContainer();
        Assert.False(room.chapter2Animator.IsTriggerSet("PlayerEnteredRoom"));
        Assert.False(room.chapter2Animator.IsTriggerSet("PlayerPressedContainer"));
        Assert.Empty(Engine.Exceptions);
    }
}
