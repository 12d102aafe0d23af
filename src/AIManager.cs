/*
 * Plays the computer player's turn. Start queues one entry for each of the acting player's cards
 * that passes IsPositive. Update is called each frame and runs the skill, attack and move checkers
 * on the head of the queue. Once the queue is empty and 1.5 seconds have passed since Start,
 * DealResult picks one action and sends it through the battle's message manager. Entries are
 * pooled: Reset moves used ones into cacheList and CreateAIData reuses them.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIManager
{
    private BattleController battleController;

    private float startTime;

    private AIMoveChecker movChecker;
    private AIAttackChecker atkChecker;
    private AISkillChecker sklChecker;

    //缓存列表
    private List<AIData> cacheList = new List<AIData>();
    //队列列表
    private List<AIData> queueList = new List<AIData>();

    //结果列表
    private List<AIData> resultList = new List<AIData>();

    public AIManager(BattleController battleController)
    {
        this.battleController = battleController;

        atkChecker = new AIAttackChecker();
        movChecker = new AIMoveChecker();
        sklChecker = new AISkillChecker();
    }

    /// <summary>
    /// Entries go back to the cache only when the queue still holds some; otherwise only the result
    /// list is cleared.
    /// </summary>
    public void Reset()
    {
        if (queueList.Count > 0)
        {
            cacheList.AddRange(queueList);
            cacheList.AddRange(resultList);

            queueList.Clear();
            resultList.Clear();
        }

        resultList.Clear();
    }

    /// <summary>
    /// Reuses the first cached entry after clearing it, and allocates only when the cache is empty.
    /// </summary>
    private AIData CreateAIData()
    {
        if (cacheList.Count > 0)
        {
            AIData aiData = cacheList[0];
            cacheList.RemoveAt(0);
            aiData.Reset();

            return aiData;
        }

        return new AIData();
    }

    public void Start()
    {
        Reset();

        // The 1.5 second wait in Update is measured from this moment.
        startTime = GameTime.time;

        List<Card> myCards = battleController.GetActionPlayer().cardList;

        for (int i = 0; i < myCards.Count; i++)
        {
            Card card = myCards[i];

            if (!card.IsPositive()) { continue; }

            AIData aiData = CreateAIData();
            aiData.owner = myCards[i];
            queueList.Add(aiData);
        }
    }

    //每帧执行一个AI逻辑直到完成
    public void Update()
    {
        //当队列为空时处理结果
        if (queueList.Count == 0)
        {
            if (GameTime.time - startTime > 1.5f)
            {
                DealResult();
            }

            return;
        }

        AIData aiData = queueList[0];

        // A checker that returns true leaves the same entry at the head, and it is checked again
        // next frame. The entry moves to the results only once all three checkers, in this order,
        // return false.
        if (sklChecker.Check(aiData, battleController)) { return; }
        if (atkChecker.Check(aiData, battleController)) { return; }
        if (movChecker.Check(aiData, battleController)) { return; }

        resultList.Add(aiData);
        queueList.RemoveAt(0);
    }

    /// <summary>
    /// Chooses by priority: an imprint attack first, then a skill whose chance roll passes, then
    /// any possible attack, then a move. With no results, or none usable, it flips a random card
    /// from the grid map's reverse-card tiles, and if there is none it ends the turn.
    /// </summary>
    private void DealResult()
    {
        if (resultList.Count > 0)
        {
            //乱序
            resultList = ListExtension.GetRangeRandom(resultList, resultList.Count);

            // Each sort reorders the same list and keeps only its head, so the three picks may be
            // one entry or different entries.
            resultList.Sort(CompareSkill);
            AIData sklAIData = resultList[0];

            resultList.Sort(CompareAttack);
            AIData atkAIData = resultList[0];

            resultList.Sort(CompareMove);
            AIData movAIData = resultList[0];

            //先
            if (atkAIData.attackData.IsImprintAttack())
            {
                battleController.GetMessageManager().SendAttackMessage(atkAIData.owner, atkAIData.attackData.target.card);
                return;
            }

            //后
            if (sklAIData.skillData.CanSkill())
            {
                battleController.GetMessageManager().SendSkillMessage(sklAIData.owner.skill, sklAIData.skillData.target, sklAIData.skillData.availableTileList);
                return;
            }
            if (atkAIData.attackData.CanAttack())
            {
                battleController.GetMessageManager().SendAttackMessage(atkAIData.owner, atkAIData.attackData.target.card);
                return;
            }
            if (movAIData.moveData.CanMove())
            {
                battleController.GetMessageManager().SendMoveMessage(movAIData.owner, movAIData.moveData.target);
                return;
            }
        }

        if (CheckFlipCard()) { return; }

        battleController.GetMessageManager().SendCancelTurnMessage();
    }

    /// <summary>
    /// Enum values compare as their underlying numbers, highest first, so Normal (3) outranks
    /// CantSkill (2), None (1) and Wait (0).
    /// </summary>
    private int CompareSkill(AIData a, AIData b)
    {
        int aValue = a.skillData.state.GetHashCode();
        int bValue = b.skillData.state.GetHashCode();

        if (aValue > bValue)
        {
            return -1;
        }
        else if (aValue < bValue)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Highest state first: ImprintKill (6), ImprintNormal (5), Kill (4), Normal (3). Between two
    /// Kill entries the lower damage wins, e.g. 3 before 7. Between two Normal entries the higher
    /// damage wins. Other ties return 0.
    /// </summary>
    private int CompareAttack(AIData a, AIData b)
    {
        int aValue = a.attackData.state.GetHashCode();
        int bValue = b.attackData.state.GetHashCode();

        if (aValue > bValue)
        {
            return -1;
        }
        else if (aValue < bValue)
        {
            return 1;
        }

        if (a.attackData.state == AIAttackData.State.Kill)
        {
            if (a.attackData.damage < b.attackData.damage)
            {
                return -1;
            }
            else if (a.attackData.damage > b.attackData.damage)
            {
                return 1;
            }
        }
        else if (a.attackData.state == AIAttackData.State.Normal)
        {
            if (a.attackData.damage > b.attackData.damage)
            {
                return -1;
            }
            else if (a.attackData.damage < b.attackData.damage)
            {
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Fewest steps first; an entry still at int.MaxValue sorts last.
    /// </summary>
    private int CompareMove(AIData a, AIData b)
    {
        int aValue = a.moveData.step;
        int bValue = b.moveData.step;

        if (aValue < bValue)
        {
            return -1;
        }
        else if (aValue > bValue)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Returns false when the list is empty or the chosen tile holds no card, so DealResult ends
    /// the turn instead.
    /// </summary>
    private bool CheckFlipCard()
    {
        GridMap gridMap = battleController.GetGridMap();
        List<Tile> reversedTileList = gridMap.GetReverseCardTileList();

        if (reversedTileList.Count > 0)
        {
            Card card = reversedTileList.GetRandom().card;

            if (card != null)
            {
                battleController.GetMessageManager().SendFlipMessage(card);
                return true;
            }
        }

        return false;
    }

    private static Dictionary<string, AIHandler> handlerDict = new Dictionary<string, AIHandler>();

    public static bool HandleAI(BattleController battleController)
    {
        return false;
    }

    /// <summary>
    /// On a cache miss, builds the type name "AI" + cardID + "Handler" (for cardID "12",
    /// "AI12Handler") and creates it by reflection. The result is cached only when the type exists,
    /// so a missing type is searched for again on every call.
    /// </summary>
    private static AIHandler GetAIHandler(string cardID)
    {
        AIHandler handler = null;
        handlerDict.TryGetValue(cardID, out handler);

        if (handler == null)
        {
            string typeName = "AI" + cardID + "Handler";
            Debuger.Log("Create AI hander : " + typeName);
            System.Type type = System.Type.GetType(typeName);
            if (type != null)
            {
                handler = System.Activator.CreateInstance(type) as AIHandler;
                handlerDict.Add(cardID, handler);
            }
        }

        return handler;
    }
}
