/*
 * Serializable set of the prefabs, symbol IDs and texture names for each symbol kind. The question
 * box and random box IDs default to 61 and 62.
 */
using UnityEngine;

[System.Serializable]
public class SymbolConfiguration
{
	public GameObject normalSymbolPrefab;
    public GameObject wildSymbolPrefab;
    public GameObject bonusSymbolPrefab;
    public GameObject bossSymbolPrefab;
    public GameObject randomBoxSymbolPrefab;

	public int[] normalSymbolsID;
	public string[] symbolsTextureName;

    public int wildSymbolID;
    public string wildSymbolTextureName;

    public int bonusSymbolID;
    public string bonusSymbolTextureName;

    public int[] bossSymbolsID;
    public string[] bossSymbolsTextureName;

    public string randomBoxTextureName;
	public int questionBoxSymbolsID = 61;
	public int randomBoxSymbolsID = 62;
}
