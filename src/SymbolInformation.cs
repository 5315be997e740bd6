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

	private List<int> bossSymbolIDList = new List<int>();

	public override IEnumerator Initialize()
	{
		yield break;
	}

	public void AddBossSymbolID(int symbolIndex)
	{
		if (!bossSymbolIDList.Contains(symbolIndex))
		{
			bossSymbolIDList.Add(symbolIndex);
		}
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
		return bossSymbolIDList.Contains(symbolIndex);
	}
}
