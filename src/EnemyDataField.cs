/*
 * Plain record pairing a level with an array of enemy id strings.
 */
using UnityEngine;

public class EnemyDataField{
	public int level;
	public string[] enemyid;
}
