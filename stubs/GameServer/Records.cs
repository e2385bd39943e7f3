// Stand-in for the game's PHP server: the records it keeps in memory.
using System;
using System.Collections.Generic;

public class Account
{
    public int id;
    public string username, password, email;
    public int coins = GameServer.StartingCoins, emeralds = GameServer.StartingEmeralds;
    public string sessionKey;
    public DateTime? lastActivity;
    public DateTime crateDate;
    public int tutorialStep;
    public Dragon dragon, graveyard;
}

public class Dragon
{
    public string name = "", bornDate = "";
    public int stage, lives = 3, energy = 100, mood = 100;
    public float hunger = 100f;
    public bool sick, injured;
}
