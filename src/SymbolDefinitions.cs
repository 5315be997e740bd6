using UnityEngine;

/// <summary>
/// 심볼의 정보를 가지고 있는 스크립트.
/// </summary>
public class SymbolDefinitions : MonoBehaviour {
	// 일반 심볼 프리팹
	public GameObject normalSymbolPrefab;
	// Wild 심볼 프리팹
	public GameObject wildSymbolPrefab;
	// Bonus 심볼 프리팹
	public GameObject bonusSymbolPrefab;

	// 일반 심볼 인덱스 배열. 연속으로 되어 있을 필요는 없다.
	public int[] normalSymbolsID;
	/// <summary>
	/// Names match normalSymbolsID by position.
	/// </summary>
	public string[] symbolsTextureName;

	// Wild 심볼 인덱스
	public int wildSymbolID;
	public string wildSymbolTextureName;

	// Bonus 심볼 인덱스
	public int bonusSymbolID;
	public string bonusSymbolTextureName;

}
