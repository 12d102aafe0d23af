/*
 * A single GameServerProcess, created by xUnit as a class fixture, serves every test in the class.
 * Its state carries over between calls, so later requests see what earlier ones changed. The
 * constructor resets the engine, points HttpRequest at the server and adds the MainCanvas. Answer
 * subscribes to a request's ResultEvent, steps frames until the callback fires, and returns the
 * success flag together with the JSON answer. Each test chains requests and checks the effect of
 * each one on the next.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

// The requests no screen sends, against the game-server stand-in; each answer is read through the request's ResultEvent.
public class RequestTests : IClassFixture<GameServerProcess>
{
    public RequestTests(GameServerProcess server)
    {
        EngineHost.Reset();
        HttpRequest.urlAddress = server.Url;
        EngineHost.AddToScene("MainCanvas: MainCanvas, RectTransform");   // the pending requests' ProgressPanel
    }

    static (bool ok, JsonData d) Answer(HttpRequest request)
    {
        // Nullable, so "no answer yet" stays separate from a failed answer.
        bool? ok = null;
        JsonData answer = null;
        request.ResultEvent.AddListener((s, d) => { ok = s; answer = d; });
        GameServerProcess.StepUntil(() => ok != null);
        // StepUntil gives up silently at its frame cap; this assert turns a request that never
        // answered into a failure.
        Assert.NotNull(ok);
        return (ok.Value, answer);
    }

    static int[] Ids(JsonData users)
    {
        // Returns the "id" of each element in array order.
        return Enumerable.Range(0, users.Count).Select(i => (int)users[i]["id"]).ToArray();
    }

    [Fact]
    public void UserAndClanRequestsAnswerFromTheServersUsers()
    {
        // Two logins with different device names produce two separate users, me and other.
        int me = (int)Answer(UserRequest.Login(0, "device", "test")).d["user"]["id"];
        int other = (int)Answer(UserRequest.Login(0, "device2", "test")).d["user"]["id"];
        Assert.Equal(me, (int)Answer(UserRequest.Info(me)).d["user"]["id"]);

        // The nick holds &, +, % , / and ?, so it only comes back intact if the request encodes it
        // and the server decodes it.
        var nick = Answer(UserRequest.Nick(me, "Zoë & Co+50%/?"));
        Assert.True(nick.ok);
        Assert.Equal("Zoë & Co+50%/?", (string)nick.d["user"]["nick"]);
        // A substring search, "Co+50%", that matches only the nick set above.
        Assert.Equal(new[] { me }, Ids(Answer(UserRequest.Find("Co+50%")).d["users"]));
        int[] friends = Ids(Answer(UserRequest.Friend(me)).d["users"]);
        Assert.Contains(other, friends);
        Assert.DoesNotContain(me, friends);
        // After every request has answered, no ProgressPanel remains in the scene.
        Assert.Null(Object.FindObjectOfType<ProgressPanel>());

        JsonData clan = Answer(ClanRequest.Info(1)).d["clan"];
        Assert.Equal("Witches", (string)clan["name"]);
        Assert.Contains(me, Ids(clan["members"]));
        Assert.Equal(1, (int)Answer(ClanRequest.Find("itch")).d["clans"][0]["id"]);
        // Kick answers with the kicked user, whose clan_id is now 0.
        Assert.Equal(0, (int)Answer(ClanRequest.Kick(me, 1)).d["user"]["clan_id"]);
        Assert.DoesNotContain(me, Ids(Answer(ClanRequest.Info(1)).d["clan"]["members"]));

        // Kicking the same user a second time is refused, and the server's message arrives in
        // d["msg"].
        var refused = Answer(ClanRequest.Kick(me, 1));
        Assert.False(refused.ok);
        Assert.Equal("not in that clan", (string)refused.d["msg"]);
        Assert.False(Answer(ClanRequest.Info(77)).ok);
    }

    [Fact]
    public void EquipmentUpgradesOneLevelAtATime()
    {
        JsonData equips = Answer(EquipRequest.Inventory()).d["equips"];
        Assert.Equal(new[] { 1, 2, 3 }, Ids(equips));
        // equips[1] is equip id 2, by the order checked on the line above.
        int level = (int)equips[1]["level"];
        Assert.Equal(level + 1, (int)Answer(EquipRequest.Upgrade(2)).d["equip"]["level"]);
        // A fresh inventory read shows that the upgrade was stored on the server.
        Assert.Equal(level + 1, (int)Answer(EquipRequest.Inventory()).d["equips"][1]["level"]);
        Assert.False(Answer(EquipRequest.Upgrade(99)).ok);
    }
}
