/*
 * Marks whether a grid cell is occupied by a placed piece.
 */
using UnityEngine;

public class CellState : MonoBehaviour
{
    public bool isUsed;
}
