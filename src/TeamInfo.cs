/*
 * Serializable team record that TeamDataManager reads and writes as JSON, including each player's
 * PlayerInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public class TeamInfo 
{
	public string TeamName;
	public string TeamIconPath;

    public int TeamIndex;

    public int GamesPlayed;
    public int GamesWon;

    public List <PlayerInfo> TeamPlayers;


	
}
