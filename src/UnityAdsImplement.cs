/*
 * Holds a game id and a fixed zone name; no methods here use them.
 */
using UnityEngine;


public class UnityAdsImplement
{
    private string gameId;
    private readonly string unityVideoZone = "defaultZone";
}
