/*
 * Both EffectPlay overloads take an effect id and a position, one of them also a transform, and
 * their bodies are empty.
 */
using UnityEngine;

public class GameEffect : MonoBehaviour {

	public static void EffectPlay(byte id,Vector3 pos){

	}

	public static void EffectPlay(byte id,Vector3 pos,Transform tra){
		
	}
}
