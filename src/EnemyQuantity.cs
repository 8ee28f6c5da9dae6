/*
 * Describes one enemy group of a sub-wave; the setters clamp quantity and level to at least 1, so
 * SetQuantity(0) stores 1.
 */
using UnityEngine;

[System.Serializable]
public class EnemyQuantity{
	public int quantity;	
	public Enumerators.EnemyTypes unitType;
	
	[SerializeField] private int startCellIndex;
	
	public int level;
	
	public int GetStartCellIndex(){
		return startCellIndex;
	}
	
	public void SetQuantity(int quantity){
		this.quantity = (quantity >= 1 ? quantity : 1);
	}
	
	public void SetLevel(int level){
		this.level = (level >= 1 ? level : 1);
	}
}
