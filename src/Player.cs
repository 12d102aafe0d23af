/*
 * Holds one battle side's state and mirrors it onto that side's Hero. Action points live on the
 * hero itself. Crystals are split into an origin pool and a non-negative extra pool, and crystal
 * is their sum. The constructor binds the hero to the side and calls Clear on it, and each crystal
 * setter rewrites the hero's matching text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Player
{
    public enum Side
    {
        Self,
        Enemy,
        Neutral,
    }
    
    public int maxAp = 1;
    private int _crystalOrigin;
    private int _crystalExtra;

    public string nick;
    public List<CardInfo> cardInfoList;
    public List<Card> cardList;
    public List<CardInfo> deadCardList;

    public Side side;
    public Hero hero;

    public ActionData actionData;
    public int turnCount;

    public Player(Hero hero, Side side)
    {
        this.side = side;
        this.hero = hero;
        this.hero.side = side;
        this.hero.Clear();
        this.cardInfoList = new List<CardInfo>();
        this.cardList = new List<Card>();
        this.deadCardList = new List<CardInfo>();
    }

    public int ap
    {
        get
        {
            return hero.ap;
        }
        set
        {
            hero.ap = value;
        }
    }

    public int crystal
    {
        get
        {
            return _crystalOrigin + _crystalExtra;
        }
    }

    public int crystalOrigin
    {        
        get
        {
            return _crystalOrigin;
        }
        set
        {
            // A negative origin means a cost exceeded it, so the shortfall is taken from extra.
            // With origin 2 and extra 3, setting 2 - 4 = -2 gives origin 0 and extra 1, a total of
            // 1.
            if(value < 0)
            {
                _crystalOrigin = 0;
                crystalExtra += value;
            }
            else
            {
                _crystalOrigin = value;
            }            
            
            hero.crystalText.text = _crystalOrigin.ToString();
        }
    }

    public int crystalExtra
    {
        get
        {
            return _crystalExtra;
        }
        set
        {
            _crystalExtra = Mathf.Max(value, 0);
            hero.crystalExtraTxt.text = _crystalExtra > 0 ? ("<size=20>+</size>" + _crystalExtra) : string.Empty;
        }
    }
}
