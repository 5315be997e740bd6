/*
 * Applies a symbol entity's texture name to up to three image objects of a symbol. Initialize must
 * run after the SymbolEntity property has been set.
 */
using UnityEngine;

/// <summary>
/// 심볼의 스크립트.
/// 심볼의 속성 값으로 심볼의 이미지를 바꾸는 스크립트.
/// </summary>
public class SymbolController : MonoBehaviour {
	// 심볼.
	private SymbolEntity symbolEntity;

	public GameObject changeSymbolImageGameObject;
	public GameObject changeEachLineEffectSymbolImageGameObject;
	public GameObject changeDisableEffectSymbolImageGameObject;

	public void Initialize () {
		// An empty or null texture name leaves all images unchanged, and any unassigned image
		// object is skipped.
		if (!string.IsNullOrEmpty(symbolEntity.StrTextureName)) {

			if (changeSymbolImageGameObject != null) {
				InitializeSymbolImage(changeSymbolImageGameObject, symbolEntity.StrTextureName);
			}

			if (changeEachLineEffectSymbolImageGameObject != null) {
				InitializeSymbolImage(changeEachLineEffectSymbolImageGameObject, symbolEntity.StrTextureName);
			}

			if (changeDisableEffectSymbolImageGameObject != null) {
				InitializeSymbolImage(changeDisableEffectSymbolImageGameObject, symbolEntity.StrTextureName);
			}
		}
	}

	private void InitializeSymbolImage(GameObject symbolObject, string textureName) {
		// 자식들에 대해서 모두 설정.
		var tpHelpers = CommonUtils<TPHelper>.FindAll(null, symbolObject.transform);
		// Every TPHelper found under the object receives the same texture name.
		for (int i = 0; i < tpHelpers.Count; i++) {
			tpHelpers[i].OnTextureChange(textureName);
		}
	}

	public SymbolEntity SymbolEntity {
		set {
			symbolEntity = value;
		}
		get {
			return symbolEntity;
		}
	}
}
