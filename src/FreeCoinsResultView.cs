/*
 * Singleton view whose initialization coroutine ends at once without doing any setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TypeDefine;
using UnityEngine.UI;

public class FreeCoinsResultView : ZFSingletonMonoBehaviour<FreeCoinsResultView>
{

	public override IEnumerator Initialize()
	{
         yield break;
	}
}
