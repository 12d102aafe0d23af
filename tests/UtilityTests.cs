/*
 * Unit tests for the animation calculators and curves, delayed calls, sync timers, the object
 * pool, Toast, ProgressPanel, PlayerPrefs and the string, number, JSON, MD5 and list helpers. The
 * constructor resets the engine and sets fixedDeltaTime to 0.02, so one host step counts as 0.02 s
 * in the frame and second counts below; 25 steps, for example, are 0.5 s.
 */
using System;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class UtilityTests
{
    public UtilityTests()
    {
        EngineHost.Reset();
        GameTime.fixedDeltaTime = 0.02f;
    }

    [Fact]
    public void FloatCalculatorFollowsItsCurveAndEndsAtDestination()
    {
        // Runs 1 s from 0 to 10 on a quadratic ease-out.
        var calc = animUtility.AnimManager.CreateCalculator(1f, 0f, 10f, animUtility.Curve.QuadraticEaseOut);
        float seen = -1;
        calc.Setter.AddListener(v => seen = v);
        Assert.True(calc.StartForward());
        EngineHost.Step(25);
        Assert.Equal(7.5f, calc.Value, 2);   // 10 * (1 - (1 - 0.5)^2)
        EngineHost.Step(30);
        // After 55 steps, 1.1 s, the setter last received exactly 10 and the calculator has
        // stopped.
        Assert.Equal(10f, seen);
        Assert.False(calc.IsPlaying);

        // Runs 0.1 s from 0 to 10 on a linear curve.
        var linear = animUtility.AnimManager.CreateCalculator(0.1f, 0f, 10f, animUtility.Curve.Linear);
        linear.Setter.AddListener(v => seen = v);
        linear.StartForward();
        EngineHost.Step(2);
        Assert.True(linear.StartBackward(0.02f));   // turned 0.02 s into the way back
        // 8 = 10 − 10 × 0.02 / 0.1, so the way back is counted from the end value 10.
        Assert.Equal(8f, seen, 3);
        // With zero duration, StartForward sets the start value 0 at once, and the end value 10
        // arrives on the next frame.
        var instant = animUtility.AnimManager.CreateCalculator(0f, 0f, 10f, animUtility.Curve.Linear);
        float now = -1;
        instant.Setter.AddListener(v => now = v);
        instant.StartForward();
        Assert.Equal(0f, now);
        EngineHost.Step(1);
        Assert.Equal(10f, now);
    }

    [Fact]
    public void CallUtilityDelayCallFiresAfterItsFrames()
    {
        int calls = 0;
        callUtility.DelayCall.Call(3, () => calls++);
        // Two frames are not enough; the call fires on the third.
        EngineHost.Step(2);
        Assert.Equal(0, calls);
        EngineHost.Step(1);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void SyncItemFiresOnlyAfterItsInterval()
    {
        int calls = 0;
        SyncManager.Add(SyncManager.SyncType.Chat, () => calls++, 0.09f);
        // 4 steps are 0.08 s, short of the 0.09 s interval; 6 steps, 0.12 s, give exactly one
        // call.
        EngineHost.Step(4);
        Assert.Equal(0, calls);
        EngineHost.Step(2);
        Assert.Equal(1, calls);
        SyncManager.Remove(SyncManager.SyncType.Chat);
        // After Remove, 10 steps (0.2 s) bring no further call.
        EngineHost.Step(10);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void PoolHandsBackRecycledObjectBeforeMakingANewOne()
    {
        const string path = "Prefabs/UtilityTests/Pooled";
        GameObject first = GameObjectPool.Instantiate(path);
        GameObjectPool.Recycle(first);
        Assert.False(first.activeSelf);
        // A recycled object is reused and reactivated; the pool is empty after that, so the next
        // Instantiate makes a new one.
        Assert.Same(first, GameObjectPool.Instantiate(path));
        Assert.True(first.activeSelf);
        Assert.NotSame(first, GameObjectPool.Instantiate(path));
        // Recycling null must not throw.
        GameObjectPool.Recycle((GameObject)null);
    }

    [Fact]
    public void ToastDeactivatesItselfAfterItsDuration()
    {
        EngineHost.AddToScene("MainCanvas: RectTransform, MainCanvas");
        Toast toast = Toast.MakeText("hello");
        Assert.Equal("hello", toast.txt.text);
        // Still shown at 90 steps (1.8 s) and hidden at 110 (2.2 s), so the toast's lifetime falls
        // between the two.
        EngineHost.Step(90);
        Assert.True(toast.gameObject.activeSelf);
        EngineHost.Step(20);
        Assert.False(toast.gameObject.activeSelf);
    }

    [Fact]
    public void ProgressPanelGrowsItsDotsOnceASecond()
    {
        EngineHost.AddToScene("MainCanvas: RectTransform, MainCanvas");
        // An empty pop-up name gives null.
        Assert.Null(PopUpManager.AddPopUp<ProgressPanel>(""));
        ProgressPanel.Show("Wait");
        Text text = UnityEngine.Object.FindObjectOfType<ProgressPanel>().uiText;
        // No dot after 60 steps (1.2 s), one dot after 110 (2.2 s), two after 160 (3.2 s).
        EngineHost.Step(60);
        Assert.Equal("Wait", text.text);
        EngineHost.Step(50);
        Assert.Equal("Wait.", text.text);
        EngineHost.Step(50);
        Assert.Equal("Wait..", text.text);
    }

    [Fact]
    public void PlayerPrefsKeepValuesAcrossAReload()
    {
        // The old DataPath is restored in finally, and the temporary folder is deleted there.
        string old = EngineHost.DataPath, dir = Path.Combine(Path.GetTempPath(), "utiltests-" + Guid.NewGuid());
        EngineHost.DataPath = dir;
        try
        {
            PlayerPrefsManager.Set("u", "i", 5);
            PlayerPrefsManager.Set("u", "f", 1.5f);
            PlayerPrefsManager.Set("u", "s", "abc");
            PlayerPrefsManager.Set("u", "x", 2.5);          // a double is not kept
            // Reload reads the values back from disk, so each Get below proves what was actually
            // saved.
            PlayerPrefs.Reload();
            Assert.Equal(5, PlayerPrefsManager.GetInt("u", "i"));
            Assert.Equal(1.5f, PlayerPrefsManager.GetFloat("u", "f"));
            Assert.Equal("abc", PlayerPrefsManager.GetString("u", "s"));
            Assert.False(PlayerPrefsManager.HasKey("u", "x"));
        }
        finally
        {
            EngineHost.DataPath = old;
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void JsonUtilReadsNumbersFromNumberOrString()
    {
        JsonData data = JsonMapper.ToObject("{\"n\":12,\"s\":\"34\",\"bad\":\"x\",\"f\":1.5,\"none\":null}");
        // Numbers and numeric strings both read as doubles.
        Assert.Equal(new[] { 12d, 34d, 1.5d }, new[] { JsonUtil.ToDouble(data, "n"), JsonUtil.ToDouble(data, "s"), JsonUtil.ToDouble(data, "f") });
        Assert.Equal(12, JsonUtil.ToInt(data, "n"));
        Assert.Equal(34, JsonUtil.ToInt(data, "s"));
        // A string that is not a number, and a missing key, both give 0.
        Assert.Equal(0, JsonUtil.ToInt(data, "bad"));
        Assert.Equal(0, JsonUtil.ToInt(data, "missing"));
        // An array holds no keys, and a null JsonData holds none either.
        Assert.False(JsonUtil.ContainKey(JsonMapper.ToObject("[1]"), "n"));
        Assert.False(JsonUtil.ContainKey(null, "n"));
        // A JSON null reads as "".
        Assert.Equal(new[] { "34", "" }, new[] { JsonUtil.ToString(data, "s"), JsonUtil.ToString(data, "none") });
    }

    [Fact]
    public void Md5FileHashKeepsEachBytesLeadingZero()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "abc");
        // Each byte must print as two hex digits: the second byte is 0x01, so dropping its leading
        // zero would give "9" + "1" + … and 31 characters.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Util.GetFileHash(file));
        // Hashing the string and hashing its ASCII bytes must agree.
        Assert.Equal(MD5Util.Encrypt("abc"), MD5Util.GetFileHash(System.Text.Encoding.ASCII.GetBytes("abc")));
        File.Delete(file);
    }

    [Fact]
    public void ListExtensionRollsPicksAndMatches()
    {
        var list = new System.Collections.Generic.List<int> { 1, 2, 3 };
        // Roll moves the first element to the end, [1,2,3] → [2,3,1], and returns the new first
        // element, 2.
        Assert.Equal(2, list.Roll());
        Assert.Equal(new[] { 2, 3, 1 }, list);
        // An empty list gives the default int, 0.
        Assert.Equal(0, new System.Collections.Generic.List<int>().GetRandom(n => true));
        var mine = new System.Collections.Generic.List<int> { 1, 2, 3 };
        var theirs = new System.Collections.Generic.List<int> { 3, 2, 3 };
        // Matches pair up 2↔2 and 3↔the first 3; with true, matched items are removed from both
        // lists, leaving [1] and [3].
        Assert.Equal(2, mine.GetMatchesList(theirs, (a, b) => a == b, true).Count);
        Assert.Equal(new[] { 1 }, mine);
        Assert.Equal(new[] { 3 }, theirs);
    }

    [Fact]
    public void CurveProgressUndoesItsLerpSoABiTweenTurnsWhereItIs()
    {
        var parameter = new animUtility.CurveParameter();
        // Cubic ease-in-out: 4 × 0.3³ = 0.108 in the first half, and 1 − (2 − 2 × 0.8)³ / 2 = 1 −
        // 0.032 = 0.968 in the second.
        Assert.Equal(0.108f, animUtility.CurveUtility.GetCubicEaseInOutLerp(0.3f, parameter), 4);
        Assert.Equal(0.968f, animUtility.CurveUtility.GetCubicEaseInOutLerp(0.8f, parameter), 4);
        foreach (animUtility.Curve curve in Enum.GetValues(typeof(animUtility.Curve)))
        {
            var lerp = animUtility.CurveUtility.GetLerpFunction(curve);
            var progress = animUtility.CurveUtility.GetProgressFunction(curve);
            // For every curve, at 11 points, progress recovers a t whose lerp matches the original
            // lerp to 3 digits.
            for (int i = 0; i <= 10; i++)
                Assert.Equal(lerp(i / 10f, parameter), lerp(progress(lerp(i / 10f, parameter), parameter), parameter), 3);
        }
        // With the Bi locus, starting 0.08 s into 0.2 s gives 4, and turning backward or forward
        // again keeps the value at 4 instead of jumping.
        var calc = animUtility.AnimManager.CreateCalculator(0.2f, 0f, 10f, animUtility.Curve.Linear);
        calc.Locus = animUtility.Locus.Bi;
        calc.StartForward(0.08f);
        Assert.True(calc.StartBackward());
        Assert.Equal(4f, calc.Value, 3);
        Assert.True(calc.StartForward());
        Assert.Equal(4f, calc.Value, 3);
    }

    [Fact]
    public void DecryptionUndoesEncryption()
    {
        string secret = DecryptionUtil.Encryption("card 42");
        // The encrypted text must differ from the input and decrypt back to it.
        Assert.NotEqual("card 42", secret);
        Assert.Equal("card 42", DecryptionUtil.Decryption(secret));
    }

    [Fact]
    public void NumberUtilFormats()
    {
        // 3725 s = 1 h 2 min 5 s; with false the hours are left out, and the sign is kept: −65 s →
        // "-01:05".
        Assert.Equal("01:02:05", NumberUtil.getTimeString(3725));
        Assert.Equal("-01:05", NumberUtil.getTimeString(-65, false));
        // Groups of three digits separated by spaces; below 1000 no separator is added.
        Assert.Equal("1 234 007", NumberUtil.AddThousandSplit(1234007));
        Assert.Equal("999", NumberUtil.AddThousandSplit(999));
        // 1.2345 rounded to two decimals.
        Assert.Equal(1.23f, NumberUtil.Round(1.2345f, 2));
    }

    [Fact]
    public void StringUtilSplitsAndParses()
    {
        // Empty or null input gives an empty array, not an array with a single 0.
        Assert.Empty(StringUtil.SplitToInt("", '|'));
        Assert.Empty(StringUtil.SplitToFloat(null, ','));
        Assert.Empty(StringUtil.SplitToEnum<SyncManager.SyncType>("", ','));
        // A part that doesn't parse becomes 0 and keeps its place.
        Assert.Equal(new[] { 1, 0, 3 }, StringUtil.SplitToInt("1|x|3", '|'));
        Assert.Equal(new[] { 0.5f, 2f }, StringUtil.SplitToFloat("0.5,2", ','));
        Assert.Equal(0, StringUtil.ToInt("abc"));
        Assert.Equal(0, StringUtil.ToInt(""));
        // "1,5x" fails to parse as a whole and gives 0.
        Assert.Equal(0f, StringUtil.ToFloat("1,5x"));
        Assert.Equal(1.5f, StringUtil.ToFloat("1.5"));
        Assert.True(StringUtil.ToBool("1") && StringUtil.ToBool("True") && !StringUtil.ToBool(""));
        Assert.True("".Empty() && StringUtil.Empty(null) && !"a".Empty());
        Assert.Equal("1|2", StringUtil.Join(new[] { 1, 2 }, "|"));
        // Pads to three digits.
        Assert.Equal("007", StringUtil.FillZero(7, 3));
    }
}
