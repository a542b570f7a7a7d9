using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Visual;

/// <summary>
/// A tile of the crush board. Each child is a tile type and the last child is the bone.
/// </summary>
public class CrushCellElement : ObjectSequence {

	public GridPoint elementPoint;

	public int cellIndex(){
		return (int)CurrentChildIndex;
	}

	public void setIndex(bool bone){
		if (bone) {
			setCurrentChildIndex (children.Length - 1);
		} else {
			setCurrentChildIndex (Random.Range (0, children.Length - 1));
		}
	}
}
