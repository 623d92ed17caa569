/*
 * Keeps one MathOperator component, found in the scene or created on a new GameObject when first
 * requested, and offers a helper that picks -1 or 1 at random.
 */
using UnityEngine;

internal sealed class MathOperator: MonoBehaviour{
	private static MathOperator instance;
	internal static MathOperator Instance{
		
		get{
			if (instance){return instance;}//排除为空的可能
			instance = FindObjectOfType(typeof(MathOperator)) as MathOperator;//确认unity中没有本身的任何项，同时INSTANCE接收本身
			if(instance){		return instance;	}
			//如没有，开始创建全局类
			GameObject manager=new GameObject("MathOperator");
			instance=manager.AddComponent<MathOperator>();
			
			return instance;
		}	}
	
	internal static int RandomUnitValue(){
		int num=0;
		// Zero draws are repeated, so only -1 or 1 is returned.
		while (num.Equals(0)){
			num = Random.Range(-1, 2);//随机数是-1，0，1
			}
		return num;	}
}
