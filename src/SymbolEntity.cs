using UnityEngine;

/// <summary>
/// 심볼의 정보를 가지고 있는 Entity.
/// 서버에서 받는 정보가 아닌, Client에서 설정하는 심볼의 정보를 가지고 있다.
/// </summary>
[System.Serializable]
public class SymbolEntity : MonoBehaviour {
	// Index
	public int symbolIndex;
	// 와일드 Symbol 속성
	public bool isWild;
	// 보너스 Symbol 속성
	public bool isBonus;
	// 스캐터 Symbol 속성
	public bool isScatter;
	// 잭팟 Symbol 속성
	public bool isJackpot;
	// 지혜의 상자 Symbol 속성
	public bool isQuestionBox;
	// 보스 Symbol을 만들기 위한 보스게이지 시스템에서 사용될 Symbol 속성
	public bool isBossSymbols;

	public Vector2 symbolOffset;

	public bool changeImage = false;

	private string strTextureName;

	/// <summary>
	/// Each flag registers this symbol's index as that type's ID, so a later symbol with the same
	/// flag overwrites it.
	/// </summary>
	public void SetSymbolInformation() {
		if (this.isWild) {
			SymbolInformation.instance.WildSymbolID = symbolIndex;
		} 
		if (this.isBonus) {
			SymbolInformation.instance.BonusSymbolID = symbolIndex;
		} 
		if (this.isScatter) {
			SymbolInformation.instance.ScatterSymbolID = symbolIndex;
		}
		if (this.isJackpot) {
			SymbolInformation.instance.JackpotSymbolID = symbolIndex;
		}
	}

	public string StrTextureName {
		set {
			strTextureName = value;
		}
		get {
			return strTextureName;
		}
	}
	
	public override string ToString() {
		return string.Format ("[SymbolEntity: symbolIndex={0}]", symbolIndex);
	}
}
