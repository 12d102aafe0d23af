/*
 * Tests for UI components, tween and motion classes, and call-timing helpers, each built in a
 * small scene and driven frame by frame through EngineHost. Every test starts from a reset host,
 * and a frame lasts 0.02 s, so durations in the asserts turn into frame counts: 0.1 s is 5 frames,
 * 0.2 s is 10. Step advances the host a given number of frames, and StepUntil advances it until a
 * condition holds. Tests read the results from component state, event lists and the values that
 * setter callbacks capture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using animUtility;
using callUtility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Components and library calls no screen uses yet, each in a scene the test builds.
public class ComponentTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test and calls Dispose after it, so running Fresh in
    /// both places gives each test a reset host whether the previous test passed or threw.
    /// </summary>
    public ComponentTests() { Fresh(); }

    public void Dispose() { Fresh(); }

    // AnimManager keeps its engine object only once: after a reset it must make it again.
    static void Fresh()
    {
        // The host is reset first, so the frame length and the flag below apply to the new host.
        EngineHost.Reset();
        // All frame arithmetic in this class depends on this value: 50 frames make one second.
        GameTime.fixedDeltaTime = 0.02f;
        // Inited is private and static, so reflection is the only way to clear it; otherwise a
        // later test would keep the engine object of a host that has already been reset.
        typeof(AnimManager).GetField("Inited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    static void Step(int frames) { EngineHost.Step(frames); }

    /// <summary>
    /// StepUntil stops after 200 frames (4 s), so a condition that never comes true ends the loop,
    /// and the asserts that follow then fail.
    /// </summary>
    static void StepUntil(Func<bool> done)
    {
        for (int i = 0; i < 200 && !done(); i++) Step(1);
    }

    /// <summary>
    /// 23 items at 10 a page make 3 pages. The listener records each page the pager reports: Prev
    /// on page 1 still reports 1, and the last Next on page 3 still reports 3, so the event fires
    /// on every call even when the page stays the same.
    /// </summary>
    [Fact]
    public void PagerStepsWithinPages()
    {
        PagerView pager = EngineHost.AddToScene("Pager: PagerView").GetComponent<PagerView>();
        var pages = new List<int>();
        pager.PageChangedEvent.AddListener(pages.Add);
        pager.Init(10, 23);
        pager.SetPage(1);
        pager.Prev();
        pager.Next();
        pager.Next();
        pager.Next();
        Assert.Equal(new[] { 1, 1, 2, 3, 3 }, pages);
        Assert.Equal("3 / 3", pager.pageTxt.text);
        // On the last page only the left button stays interactable.
        Assert.True(pager.leftBtn.interactable && !pager.rightBtn.interactable);
    }

    /// <summary>
    /// The group is built while inactive so that all three tabs exist before it starts. Activating
    /// it reports tab 0, turning tab 2 on reports 2, and SetIndex(1) reports 1. Turning tab 2 off
    /// and on again adds nothing to the list, and afterwards only tab 1 is on.
    /// </summary>
    [Fact]
    public void ToggleGroupRaisesOnlyRealChanges()
    {
        GameObject tabs = new GameObject("Tabs");
        tabs.SetActive(false);
        var group = tabs.AddComponent<ToggleGroupView>();
        Toggle[] toggles = new Toggle[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject tab = new GameObject("Tab" + i);
            tab.transform.SetParent(tabs.transform);
            toggles[i] = tab.AddComponent<Toggle>();
            tab.AddComponent<ToggleView>();
        }
        var seen = new List<int>();
        group.ToggleChangedEvent.AddListener(seen.Add);
        tabs.SetActive(true);
        Step(1);
        toggles[2].isOn = true;
        toggles[2].isOn = false;
        toggles[2].isOn = true;
        group.SetIndex(1);
        Assert.Equal(new[] { 0, 2, 1 }, seen);
        Assert.Equal(new[] { false, true, false }, toggles.Select(t => t.isOn));
    }

    /// <summary>
    /// Show starts ANIM_SHOW at once. After 11 frames the clip is no longer playing, and Hide
    /// switches the current name to ANIM_HIDE. Remove destroys the object one frame later, which
    /// the engine's == null check then reports.
    /// </summary>
    [Fact]
    public void ActionBtnStatesReadByAnimationUtil()
    {
        GameObject btn = EngineHost.AddToScene("Btn: ActionBtn, Animator, AnimationUtil");
        Animator anim = btn.GetComponent<Animator>();
        btn.GetComponent<ActionBtn>().Show();
        Assert.Equal(ActionBtn.ANIM_SHOW, AnimationUtil.CurrentName(anim));
        Assert.True(AnimationUtil.IsPlaying(anim));
        Step(11);
        Assert.False(AnimationUtil.IsPlaying(anim));
        btn.GetComponent<ActionBtn>().Hide();
        Assert.Equal(ActionBtn.ANIM_HIDE, AnimationUtil.CurrentName(anim));
        btn.GetComponent<AnimationUtil>().Remove();
        Step(1);
        Assert.True(btn == null);
    }

    /// <summary>
    /// The panels are created under an inactive root and given 11 frames to settle once the root is
    /// active. Showing panel 0 and then panel 1 hides 0 and leaves 2 active. ShowMultiple with 0
    /// and 2 turns 0 back on and hides 1.
    /// </summary>
    [Fact]
    public void GameUIShowsChosenPanelsHidesOthers()
    {
        GameObject root = new GameObject("GameUI");  // no placeholder wiring
        root.SetActive(false);
        GameUI gameUI = root.AddComponent<GameUI>();
        gameUI.uiArr = Enumerable.Range(0, 3).Select(i =>
        {
            GameObject ui = new GameObject("UI" + i);
            ui.transform.SetParent(root.transform);
            ui.AddComponent<Animator>();
            return ui.AddComponent<BaseUI>();
        }).ToArray();
        root.SetActive(true);
        Step(11);
        Func<bool[]> active = () => gameUI.uiArr.Select(u => u.gameObject.activeSelf).ToArray();
        gameUI.Show(gameUI.uiArr[0]);
        Step(11);
        gameUI.Show(gameUI.uiArr[1]);
        Step(11);
        Assert.Equal(new[] { false, true, true }, active());
        gameUI.ShowMultiple(new[] { gameUI.uiArr[0], gameUI.uiArr[2] });
        Step(11);
        Assert.Equal(new[] { true, false, true }, active());
        // GetChestIcon loads the texture named by the icon path and the chest index.
        Assert.Equal("Textures/ChestIcon/2", GameUI.GetChestIcon(2).name);

        // The children are A, Plain and B, and index 2 lands on B, so the child without a View
        // still counts toward the index. Only the chosen view stays active.
        ViewStack stack = EngineHost.AddToScene("Stack: ViewStack\n  A: View\n  Plain:\n  B: View").GetComponent<ViewStack>();
        stack.viewIndex = 2;
        Assert.Equal(new[] { false, true }, new[] { stack.transform.Find("A").gameObject.activeSelf, stack.transform.Find("B").gameObject.activeSelf });
        Assert.Equal("B", stack.currentView.name);
    }

    /// <summary>
    /// Selecting a tab gives it and all its Graphic descendants full alpha and dims every other tab
    /// to 97/255. C has no Graphic of its own, but its Icon is still dimmed. Selecting by index 1
    /// means B, and TabUnselect dims every tab.
    /// </summary>
    [Fact]
    public void ButtonUtilDimsUnselectedTabs()
    {
        GameObject bar = EngineHost.AddToScene("Bar:\n  A: Image\n    Text: Text\n  B: Image\n    Icon: Image\n  C:\n    Icon: Image");
        const float dim = 97 / 255f;
        Func<string, float> a = path => bar.transform.Find(path).GetComponent<Graphic>().color.a;
        ButtonUtil.TabSelected(bar.transform.Find("A").gameObject, bar.transform);
        Assert.Equal(new[] { 1f, 1f, dim, dim, dim }, new[] { a("A"), a("A/Text"), a("B"), a("B/Icon"), a("C/Icon") });
        ButtonUtil.TabSelected(1, bar.transform);
        Assert.Equal(new[] { dim, dim, 1f, 1f }, new[] { a("A"), a("A/Text"), a("B"), a("B/Icon") });
        ButtonUtil.TabUnselect(bar.transform);
        Assert.Equal(dim, a("B"));

        GameObject list = EngineHost.AddToScene("List:\n  R0: SelectItemRenderer\n  R1: SelectItemRenderer");
        var rows = list.GetComponentsInChildren<SelectItemRenderer>();
        // For SelectItemRenderer rows, selecting sets the selected flag on the chosen row and
        // clears it on the others.
        ButtonUtil.TabSelected(rows[1], list.transform);
        Assert.Equal(new[] { false, true }, rows.Select(r => r.selected));
    }

    /// <summary>
    /// A delay of 0.1 s is 5 frames. After 4 frames the object is turned off and on again, and 4
    /// more frames later it still exists, so re-enabling restarted the countdown. It is gone within
    /// 6 frames of the restart.
    /// </summary>
    [Fact]
    public void DelayDestroyRestartsWhenReenabled()
    {
        GameObject fx = EngineHost.AddToScene("Fx: DelayDestroy");
        fx.GetComponent<DelayDestroy>().delay = 0.1f;
        Step(4);
        fx.SetActive(false);
        fx.SetActive(true);
        Step(4);
        Assert.False(fx == null);
        Step(2);
        Assert.True(fx == null);
    }

    /// <summary>
    /// 50 frames is one second, so the camera turns 30 degrees around the origin: (10, 0, 0) moves
    /// to (10 cos 30°, 0, -10 sin 30°), which is (8.660, 0, -5).
    /// </summary>
    [Fact]
    public void CartoonFxCameraCirclesAndEffectStops()
    {
        GameObject cam = EngineHost.AddToScene("Cam: CFX_Demo_RotateCamera");
        cam.GetComponent<CFX_Demo_RotateCamera>().rotationCenter = EngineHost.AddToScene("Center:").transform;
        cam.transform.position = new Vector3(10, 0, 0);
        Step(50);  // 30 degrees a second
        Assert.True((cam.transform.position - new Vector3(8.660f, 0, -5)).magnitude < 1e-3f);

        GameObject fx = EngineHost.AddToScene("Fx: CFX3_AutoStopLoopedEffect, ParticleSystem, CFX3_Demo_Translate");
        // 120 frames is 2.4 s, still short of the effect's duration, so the translate component is
        // still enabled.
        Step(120);
        Assert.True(fx.GetComponent<CFX3_Demo_Translate>().enabled);
        Step(10);  // effectDuration 2.5 s
        Assert.False(fx.GetComponent<CFX3_Demo_Translate>().enabled);
    }

    /// <summary>
    /// Log runs the action and returns the lines logged while it ran. The event name and its
    /// parameter pairs appear in the expected line.
    /// </summary>
    [Fact]
    public void AnalyticsEventsReachTheEngine()
    {
        Assert.Contains("Analytics win [level, 2]", GameServerProcess.Log(() => DGAnalytics.CustomEvent("win", new Dictionary<string, object> { { "level", 2 } })));
    }

    /// <summary>
    /// mainTexture is null when there is neither a texture nor a material. A set texture takes
    /// priority, and once the texture is cleared the material's main texture is used. The Rebuild
    /// and the extra frame only have to run without throwing.
    /// </summary>
    [Fact]
    public void UGUIDisplayTakesTextureOrElseMaterials()
    {
        var display = EngineHost.AddToScene("Armature: DragonBones.UnityUGUIDisplay").GetComponent<DragonBones.UnityUGUIDisplay>();
        Assert.Null(display.mainTexture);
        Texture atlas = new Texture(), sheet = new Texture();
        display.texture = atlas;
        Assert.Same(atlas, display.mainTexture);
        display.texture = null;
        display.material = new Material { mainTexture = sheet };
        Assert.Same(sheet, display.mainTexture);
        display.Rebuild(CanvasUpdate.PreRender);
        Step(1);
    }

    /// <summary>
    /// Every tween lasts 0.2 s, which is 10 frames. After 15 frames all of them have finished. The
    /// scale tween sets only x and y, so z keeps its default of 1.
    /// </summary>
    [Fact]
    public void FactoriesTweenTransformsAndGraphics()
    {
        GameObject go = EngineHost.AddToScene("Box: Image, CanvasGroup, SpriteRenderer\n  Label: Text");
        Transform t = go.transform;
        Text label = go.GetComponentInChildren<Text>();
        Color red = new Color(1, 0, 0, 1);
        RootCalculator[] calcs =
        {
            AnimManager.CreateLocalPosition(t, 0.2f, Vector3.zero, new Vector3(1, 2, 3)),
            AnimManager.CreateLocalXYScale(t, 0.2f, new Vector2(1, 1), new Vector2(2, 3)),
            AnimManager.CreateCanvasAlpha(go.GetComponent<CanvasGroup>(), 0.2f, 1, 0.25f),
            AnimManager.CreateGraphicColor(label, 0.2f, Color.white, red),
            AnimManager.CreateSpriteAlpha(go.GetComponent<SpriteRenderer>(), 0.2f, 1, 0.5f),
            AnimManager.CreateFontSize(label, 0.2f, 10, 20),
        };
        foreach (RootCalculator c in calcs) c.StartForward();
        Step(5);
        // At half time the ease-out gives 1 - (1 - 0.5)² = 0.75 of the way from 0 to 1.
        Assert.Equal(0.75f, t.localPosition.x, 2);  // quadratic ease-out at half time
        Step(10);
        Assert.Equal(new[] { new Vector3(1, 2, 3), new Vector3(2, 3, 1) }, new[] { t.localPosition, t.localScale });
        Assert.Equal(new[] { 0.25f, 0.5f }, new[] { go.GetComponent<CanvasGroup>().alpha, go.GetComponent<SpriteRenderer>().color.a });
        Assert.Equal(red, label.color);
        Assert.Equal(20, label.fontSize);
        // Run backward for 15 frames, the position tween goes all the way back to its start.
        calcs[0].StartBackward();
        Step(15);
        Assert.Equal(Vector3.zero, t.localPosition);
    }

    /// <summary>
    /// Each moving step and the delay last 0.1 s, which is 5 frames. The Pingpong loop with a count
    /// of 1 plays the stream forward once and back once, and each pass raises OnFinish.
    /// </summary>
    [Fact]
    public void StreamPlaysStepsInTurnPausesLoopsAndSetsControls()
    {
        GameObject go = EngineHost.AddToScene("Panel: Image, CanvasGroup, Button\n  Child:");
        Transform t = go.transform;
        CanvasGroup cg = go.GetComponent<CanvasGroup>();
        Image image = go.GetComponent<Image>();
        Stream s = new Stream { LoopData = new LoopData(1, LoopStyle.Pingpong) };
        s.Append(AnimManager.CreateLocalXPosition(t, 0.1f, 0, 1, Curve.Linear));
        s.Append(new Delay(0.1f));
        s.Append(AnimManager.CreateLocalYPosition(t, 0.1f, 0, 1, Curve.Linear));
        ActiveControll active = s.CreateActiveControll();
        active.GameObjects.Add(t.Find("Child").gameObject);
        active.ActiveAtUpdate = Tribool.False;
        active.ActiveAtDestination = Tribool.True;
        EnableControll enable = s.CreateEnableControll();
        enable.Behaviours.Add(cg);
        enable.EnableAtUpdate = Tribool.False;
        InteractControll interact = s.CreateInteractControll();
        interact.Selectables.Add(go.GetComponent<Button>());
        interact.CanvasGroups.Add(cg);
        interact.InteractAtUpdate = Tribool.False;
        RaycastControll raycast = s.CreateRaycastControll();
        raycast.Graphics.Add(image);
        raycast.RaycastAtUpdate = Tribool.False;
        raycast.RaycastAtOrigin = Tribool.True;
        int steps = 0, finishes = 0;
        s.OnFinishStep.AddListener(() => steps++);
        s.OnFinish.AddListener(() => finishes++);

        s.StartForward();
        // The AtUpdate settings take effect as soon as the stream starts, before any frame has
        // run.
        Assert.False(cg.enabled || go.GetComponent<Button>().interactable || cg.interactable || image.raycastTarget);
        Step(2);
        // Pause(AtOnce) freezes x in the middle of the step, and the 5 frames that follow leave it
        // unchanged.
        Assert.True(s.Pause(PauseStyle.AtOnce));
        float x = t.localPosition.x;
        Step(5);
        Assert.Equal(x, t.localPosition.x);
        Assert.True(s.Resume());
        // Pause(StepFinished) lets the current x move finish and then holds the stream before the
        // delay.
        s.Pause(PauseStyle.StepFinished);
        Step(10);
        Assert.Equal(new Vector3(1, 0, 0), t.localPosition);
        Assert.True(s.Resume());
        StepUntil(() => steps == 2);  // the move along x and the delay
        Step(2);
        Assert.Equal(0.4f, t.localPosition.y, 3);  // 2 of 5 frames: updated once a frame
        // ActiveAtUpdate keeps the child inactive while the stream plays.
        Assert.False(t.Find("Child").gameObject.activeSelf);
        StepUntil(() => finishes == 1);
        Assert.Equal(new Vector3(1, 1, 0), t.localPosition);
        // ActiveAtDestination turns the child on once the forward pass ends.
        Assert.True(t.Find("Child").gameObject.activeSelf);
        Step(3);
        Assert.Equal(1, t.localPosition.x);  // back through the last step first
        Assert.True(t.localPosition.y < 1);
        StepUntil(() => finishes == 2);  // the one loop plays it back
        Assert.Equal(Vector3.zero, t.localPosition);
        // RaycastAtOrigin turns raycasting back on when the backward pass returns to the start.
        Assert.True(image.raycastTarget);
        // Twenty more frames bring no third finish, because a loop count of 1 gives exactly two
        // passes.
        Step(20);
        Assert.Equal(2, finishes);
    }

    /// <summary>
    /// A delay of 0.07 s becomes 4 whole frames and a move of 0.11 s becomes 6, as the asserts
    /// show. The Repeat loop with a count of 1 plays two rounds, so OnFinish runs twice, and x ends
    /// at the move's end value of 11.
    /// </summary>
    [Fact]
    public void StreamStartsEachDelayAfreshAndEndsOnceAfterAPause()
    {
        float x = 0;
        Func<FloatCalculator> move = () =>
        {
            FloatCalculator c = AnimManager.CreateCalculator(0.11f, 0f, 11f, Curve.Linear);
            c.Setter.AddListener(v => x = v);
            return c;
        };
        Stream delayed = new Stream { LoopData = new LoopData(1, LoopStyle.Repeat) };
        delayed.Append(new Delay(0.07f));
        delayed.Append(move());
        var ends = new List<int>();
        int frame = 0;
        delayed.OnFinish.AddListener(() => ends.Add(frame));
        delayed.StartForward();
        for (frame = 1; frame <= 30; frame++) Step(1);
        Assert.Equal(new[] { 10, 21 }, ends);  // 4 frames' delay and 6 frames' move, each round
        Assert.Equal(11, x);

        Stream single = new Stream();
        single.Append(move());
        int finishes = 0;
        single.OnFinish.AddListener(() => finishes++);
        single.StartForward();
        Step(2);
        // The step is allowed to finish while the stream is held. After Resume, the stream does
        // not report a second finish.
        single.Pause(PauseStyle.StepFinished);
        Step(10);
        Assert.True(single.Resume());
        Step(5);
        Assert.Equal(1, finishes);

        single.StartForward();
        Step(2);
        single.Pause(PauseStyle.AtOnce);
        // RestartForward replaces the paused run with a new one from the start. Ten frames cover
        // the 6-frame move, so x reaches 11 and the finish count reaches 2.
        single.RestartForward();
        Step(10);
        Assert.Equal(new[] { 11f, 2f }, new[] { x, finishes });
        single.StartBackward();
        Step(2);
        single.Pause(PauseStyle.StepFinished);
        Step(10);
        // By the time Resume returns, the backward run has reached 0 and its finish has been
        // counted once.
        Assert.True(single.Resume());
        Assert.Equal(new[] { 0f, 3f }, new[] { x, finishes });
    }

    /// <summary>
    /// Start takes the start speed, the acceleration, the lowest speed and the highest speed. An
    /// acceleration of 10 with a top speed of 1 reaches full speed in 0.1 s, which is 5 frames, and
    /// OnReachMaxSpeed fires once at that point.
    /// </summary>
    [Fact]
    public void MotionsAccelerateUpToTheirTopSpeed()
    {
        float shift = 0, speed = 0;
        var motion = new FloatMotion { ShiftSetter = v => shift += v, SpeedSetter = v => speed = v };
        int top = 0;
        motion.OnReachMaxSpeed.AddListener(() => top++);
        Assert.True(motion.Start(0, 10, null, 1));  // full speed after 0.1 s
        Step(10);
        Assert.Equal(new[] { 1f, 1f }, new[] { speed, top });
        Assert.Equal(0.15f, shift, 2);  // 0.05 speeding up, 0.1 at full speed
        Time.timeScale = 0.5f;
        Step(5);
        // At half time scale each frame adds 0.01 s at speed 1, so 5 frames add 0.05 to the
        // earlier 0.15.
        Assert.Equal(0.2f, shift, 3);  // half the time a frame at full speed
        Time.timeScale = 1;
        Assert.True(motion.Pause());

        Vector4 vshift = Vector4.zero, vspeed = Vector4.zero;
        var vector = new VectorMotion { ShiftSetter = v => vshift += v, SpeedSetter = v => vspeed = v };
        // Each component is clamped separately: after 0.2 s, x rises to the cap of 1 and y falls
        // to the floor of -1.
        vector.Start(Vector4.zero, new Vector4(10, -10, 0, 0), new Vector4(-1, -1, -1, -1), new Vector4(1, 1, 1, 1));
        Step(10);
        vector.Pause();
        Assert.Equal(new Vector4(1, -1, 0, 0), vspeed);
        vshift = Vector4.zero;
        vector.Start(Vector4.zero, new Vector4(10, 5, 0, 0), Vector4.zero, new Vector4(2, 1, 0, 0));  // a floor it starts at
        Step(5);
        vector.Pause();
        Assert.Equal(0.05f, vshift.x, 3);  // still speeding up: 10 * 0.1^2 / 2
        // y has half the acceleration of x, so over the same 0.1 s it covers half the distance: 5
        // × 0.1² / 2 = 0.025.
        Assert.Equal(0.025f, vshift.y, 3);
    }

    /// <summary>
    /// The circle has radius 2 and centre (1, 1). Angle 0 is straight up and angles grow clockwise.
    /// For 300°, x = 1 + 2 sin 300° = 1 - √3 and y = 1 + 2 cos 300° = 2.
    /// </summary>
    [Fact]
    public void CircularGoesClockwiseFromTheTop()
    {
        Circular circle = new Circular(2, new Vector2(1, 1));
        Action<Vector2, Vector2> near = (e, v) => Assert.True((e - v).magnitude < 1e-3f, e + " != " + v);
        near(new Vector2(1, 3), circle.GetPositionByDegree(0));
        near(new Vector2(3, 1), circle.GetPositionByRadian(Mathf.PI / 2));
        near(new Vector2(1 - Mathf.Sqrt(3), 2), circle.GetPositionByDegree(300));
        // The static overload takes the radius and the centre as arguments: -90° on a unit circle
        // at the origin is (-1, 0).
        near(new Vector2(-1, 0), Circular.GetPositionByDegree(-90, 1, Vector2.zero));
    }

    /// <summary>
    /// Each child's value is multiplied by the parent's. With a group alpha of 0.5, the label's 0.8
    /// becomes 0.4 and the material's 0.6 becomes 0.3. Calling UpdateByChild multiplies the label's
    /// current 0.4 again, giving 0.2.
    /// </summary>
    [Fact]
    public void AlphaAndColorGroupsBlendChildrenWithParents()
    {
        GameObject go = EngineHost.AddToScene("Panel: CanvasGroup, Image\n  Label: Text");
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        Text label = go.GetComponentInChildren<Text>();
        label.color = new Color(0.5f, 1, 1, 0.8f);
        Material material = new Material();
        material.SetFloat("_Alpha", 0.6f);
        AlphaGroup alpha = new AlphaGroup();
        alpha.AddParent(group);
        alpha.AddChild(label);
        alpha.AddChild(material, "_Alpha");
        group.alpha = 0.5f;
        alpha.UpdateByParent();
        Assert.Equal(new[] { 0.4f, 0.3f }, new[] { label.color.a, material.GetFloat("_Alpha") });
        alpha.UpdateByChild();  // from the children's present values
        Assert.Equal(0.2f, label.color.a, 4);
        alpha.RemoveChild(material);
        // Removing a child and adding it again, then adding the same material as a parent, only
        // has to run without throwing.
        alpha.AddChild(material, "_Alpha");
        alpha.AddParent(material, "_Alpha");

        ColorGroup colors = new ColorGroup();
        go.GetComponent<Image>().color = new Color(1, 0.5f, 1, 1);
        colors.AddParent(go.GetComponent<Image>());
        colors.AddChild(label);
        colors.UpdateByParent();
        // Colours multiply channel by channel: (1, 0.5, 1, 1) times (0.5, 1, 1, 0.2) gives (0.5,
        // 0.5, 1, 0.2).
        Assert.Equal(new Color(0.5f, 0.5f, 1, 0.2f), label.color);
        colors.AddChild(material, "_Color");
        colors.RemoveChild(material);
        colors.AddParent(material, "_Color");
    }

    [Fact]
    public void CallUtilityRepeatsWaitsAndRunsAtFrameEnd()
    {
        // The class keeps its pending calls in a private static dictionary, so the count is read
        // through reflection to check what is still held at the end.
        var pending = (System.Collections.IDictionary)typeof(RepeatCall).GetField("RepeatCallDataDictionary", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        int before = pending.Count;
        int calls = 0, finished = 0;
        RepeatCall.Call(new RepeatCallData { RepeatFrame = 2, InvokeCount = 3, Action = () => calls++, OnFinish = () => finished++ });
        Step(3);
        Assert.Equal(2, calls);  // at once, then every third frame
        Step(3);
        // The third call ends the count and runs OnFinish once.
        Assert.Equal(new[] { 3, 1 }, new[] { calls, finished });
        object endless = RepeatCall.Call(new RepeatCallData { RepeatTime = 0.05f, Action = () => calls++ });
        Step(20);
        RepeatCall.Pause(endless);
        Step(10);
        // 20 frames is 0.4 s, enough for about 8 calls at 0.05 s intervals. The range allows for
        // timing at either end, on top of the 3 earlier calls.
        Assert.InRange(calls, 3 + 6, 3 + 9);  // every 0.05 s, then paused

        var frames = new List<int>();
        int frame = 0;
        RepeatCall.Call(new RepeatCallData { DelayFramer = 2, RepeatFrame = 1, InvokeCount = 3, Action = () => frames.Add(frame), OnFinish = () => frames.Add(-1) });
        for (frame = 1; frame <= 10; frame++) Step(1);
        // DelayFramer 2 holds off the first call until frame 2. With RepeatFrame 1 there is one
        // idle frame between calls, which gives calls on frames 2, 4 and 6, followed by OnFinish.
        Assert.Equal(new[] { 2, 4, 6, -1 }, frames);
        int counted = 0;
        object four = RepeatCall.Call(new RepeatCallData { RepeatFrame = 1, InvokeCount = 4, Action = () => counted++ });
        Step(3);
        RepeatCall.Pause(four);
        Step(3);
        RepeatCall.Resume(four);  // calls at once
        Step(1);
        RepeatCall.Pause(four);
        Step(10);
        // The call made at once and the one on frame 2 come before the pause, and Resume adds the
        // third. The second pause then holds the count at 3.
        Assert.Equal(3, counted);
        RepeatCall.Resume(four);
        Step(20);
        Assert.Equal(4, counted);  // the count goes on from where it was paused
        RepeatCall.Pause(endless);
        Assert.Equal(before + 1, pending.Count);  // the finished calls are let go, the paused one is kept

        bool ready = false, done = false, ended = false;
        WhileCall.Call(() => done = true, () => ready);
        EndOfFrameCall.Call(() => ended = true);
        Assert.False(ended);
        // The end-of-frame call runs only once a frame is stepped. The while-call waits as long as
        // its condition returns false.
        Step(3);
        Assert.True(ended && !done);
        ready = true;
        Step(1);
        Assert.True(done);
    }
}
