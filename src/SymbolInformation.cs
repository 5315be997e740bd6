using UnityEngine;

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The IDs of the special symbols of the running stage, filled from its symbol configuration.
/// </summary>
public class SymbolInformation : ZFSingletonMonoBehaviour<SymbolInformation>
{
	public int WildSymbolID = -1;
	public int BonusSymbolID = -1;
	public int ScatterSymbolID = -1;
	public int JackpotSymbolID = -1;

	private HashSet<int> bossSymbolIDs = new HashSet<int>();

	public override IEnumerator Initialize()
	{
		yield break;
	}

	public void AddBossSymbolID(int symbolIndex)
	{
		bossSymbolIDs.Add(symbolIndex);
	}

	public bool IsWildSymbol(int symbolIndex)
	{
		return symbolIndex == WildSymbolID;
	}

	public bool IsBonusSymbol(int symbolIndex)
	{
		return symbolIndex == BonusSymbolID;
	}

	public bool IsBossSymbol(int symbolIndex)
	{
		return bossSymbolIDs.Contains(symbolIndex);
	}
}
