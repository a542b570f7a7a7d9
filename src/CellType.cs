/*
 * Shows the child that matches cellType, and shows it again whenever the field changes, both in
 * play and in the editor.
 */
using UnityEngine;
using EduUtils.Visual;

[ExecuteInEditMode]
public class CellType : ObjectSequence
{

    /// <summary>
    /// Enum order is the child order: EMPTY 0, STONE 1, BUSH 2.
    /// </summary>
    public enum Type
    {
        EMPTY,
        STONE,
        BUSH
    }
    public Type cellType;
    private Type oldType;

    void Update()
    {

        if (cellType != oldType)
        {
            oldType = cellType;
            setCurrentChildIndex((int)cellType);
        }

        base.Update();
    }


    public void SetCellType() {
        setCurrentChildIndex(0);
        cellType = Type.EMPTY;
    }

}
