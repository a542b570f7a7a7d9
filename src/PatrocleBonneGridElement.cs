/*
 * Runs a tile-clearing board where clicking a group of two or more same-type tiles removes it, the
 * remaining tiles slide toward column 0, and new tiles enter through the last column. Start
 * attaches a click handler to every CrushGrid cell and makes the first FillGrid call. After that,
 * FillGrid and FillEmptyCellToRight call each other, directly and through a 0.2 s Invoke, until no
 * cell is empty. Each cell's empty flag is shared state that every pass reads and writes, so it
 * has to match whether the cell holds a tile. A last-index tile that reaches column 0 is flown to
 * BonneJumpPosition and counts toward bonesToEat, and a full board with no group is shuffled.
 */
using System.Collections.Generic;
using EduUtils.Interface;
using UnityEngine;
using System.Collections;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Sound;

public class PatrocleBonneGridElement :MainGameScript
{
	public AudioClip GoodFX;
	public AudioClip BamfFX;
	public ObjectSequenceNumberDisplay ToCollect;
	public ObjectSequenceNumberDisplay Collected;
	public Transform BonneJumpPosition;
	public Animator patrocleEatAnim;

	public Transform bonePrefab;
	public Transform[] SpufCellAnims;
	public CrushCellElement CellPrefab;
	public CrushGrid CellGrid;
	[ReadOnly]
	public int eatenBones;
	public int bonesToEat;
	/// <summary>
	/// Holds the result of the latest flood fill and doubles as its work queue, which
	/// connectedCellIndex walks through.
	/// </summary>
	private List<CrushCellElement> ConnectedCells;
	TimeCalculator tCalc ;
	public float distance;
	/// <summary>
	/// Cursor into ConnectedCells during the flood fill; GridCellClick resets it to 0 before each
	/// search, because a stale value would skip entries or end the walk early.
	/// </summary>
	private int connectedCellIndex;
	/// <summary>
	/// Input gate: cleared while a shuffle runs or once the target count is reached, and set again
	/// at the end of ShuffleGrid.
	/// </summary>
	public bool canClick =false;
	/// <summary>
	/// Set while a collected tile is in flight, so isBonneOnLastColl ignores column 0 until the
	/// jump tween completes.
	/// </summary>
	bool bonneFound =false;
	CrushCellElement bonne ;
	Transform Bone;
	/// <summary>
	/// Counts FillGrid calls; the first two fills never pass true to setIndex, and the shuffle
	/// check waits for the second.
	/// </summary>
	private int epochIndex=0;
	private SoundClip GoodFXClip;
	private SoundClip BamfFXClip;
	private SoundManager sManager;

	// Use this for initialization
	void Start () 
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		GoodFXClip = sManager.addSound(GoodFX,"SFX");
		BamfFXClip = sManager.addSound (BamfFX,"SFX");

		// Every tween duration in this class comes from tCalc.calcTime over a start and an end
		// position.
		tCalc= new TimeCalculator(distance,1);
		for (int x =0;x<CellGrid.Length;x++)
		{
			for (int y=0;y<CellGrid[x].elements.Length;y++)
			{
				CellGrid[x][y].gameObject.AddComponent<MouseEventSystem>().MouseEvent+=GridCellClick;
				// Every cell starts empty so that the first fill and slide passes populate the
				// whole board.
				CellGrid[x][y].empty=true;
			}
		}
		ToCollect.setNumber (bonesToEat);
		FillGrid ();
	}

	void GridCellClick(GameObject target,MouseEventType type)
	{
		if(type == MouseEventType.DOWN && canClick)
		{
			if(target.GetComponentInChildren<CrushCellElement>()==null)
			{
				return;
			}
			CrushCellElement targetElement = target.GetComponentInChildren<CrushCellElement>();
			connectedCellIndex = 0;
			GetNeighbors(targetElement);
			// A lone tile is never removed. For example, A with one same-type neighbour B gives
			// [A, B], Count 2, and both tiles go.
			if (ConnectedCells.Count > 1)
			{
				// found 2 ore more of same types clicked in a row, so remove them
				BamfFXClip.Play ();
				foreach (CrushCellElement element in ConnectedCells)
				{
					// The puff effect is picked by the tile's cellIndex, so SpufCellAnims needs an
					// entry for every tile type; each effect is destroyed 0.4 s later.
					Transform spufAnim = Instantiate(SpufCellAnims[element.cellIndex()],element.transform.position,Quaternion.identity);

					// Freeing the flag here lets the slide pass that follows move tiles into this
					// cell.
					CellGrid[element.elementPoint.x][element.elementPoint.y].GetComponent<CrushCell>().empty=true; 
					Destroy(element.gameObject);
					Destroy (spufAnim.gameObject,0.4f);
				}
				// moves the tiles to fill up the spaces
				FillEmptyCellToRight();
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{

	}

	/// <summary>
	/// Starts each search with a fresh list so groups from earlier clicks don't carry over.
	/// </summary>
	private void GetNeighbors(CrushCellElement targetCell)
	{
		ConnectedCells = new List<CrushCellElement>();

		GetAllConnectedNeighbors(targetCell);
	}

	/// <summary>
	/// Breadth-first flood fill: each call appends the target's unvisited same-type neighbours,
	/// advances the cursor and recurses on the entry at that index, stopping once the cursor passes
	/// the end. Example: A next to B, and B next to C, gives [A] then [A,B] at cursor 0, [A,B,C] at
	/// 1, nothing new at 2, and cursor 3 stops. Recursion depth equals the group size.
	/// </summary>
	private void GetAllConnectedNeighbors(CrushCellElement target)
	{
		GridPoint[] neighbors = CellGrid.getNeighbors(target.elementPoint, false);

		if (!ConnectedCells.Contains(target))
		{
			ConnectedCells.Add(target);
		}
		for(int i=0;i<neighbors.Length;i++)
		{
			CrushCellElement neighbor = CellGrid[neighbors[i].x][neighbors[i].y].GetComponentInChildren<CrushCellElement>();
			if(neighbor!= null && !ConnectedCells.Contains(neighbor)&& neighbor.cellIndex()==target.cellIndex())
			{
				ConnectedCells.Add(neighbor);
			}
		}

		connectedCellIndex++;
		if (connectedCellIndex <= ConnectedCells.Count -1)
		{
			target = ConnectedCells[connectedCellIndex];
			GetAllConnectedNeighbors(target);
		}
	}

	/// <summary>
	/// Downward counterpart of FillEmptyCellToRight: each filled cell follows getPositionBelow
	/// while the cell there is empty, as long as the returned x stays below grid.Length.
	/// </summary>
	private void FillEmptyCells()
	{
		for (int x = 0; x < CellGrid.Length; x++)
		{
			for (int y = 0; y < CellGrid[x].elements.Length ; y++)
			{
				CrushCell cell = CellGrid[x][y].GetComponent<CrushCell>();
				if (cell.empty == false) // cell is filled so fall down
				{

					CrushCellElement tile =CellGrid[x][y].GetComponentInChildren<CrushCellElement>();
					bool settled = false;
					GridPoint move = new GridPoint(x,y);
					GridPoint origin = new GridPoint(x,y);

					while(!settled)
					{
						settled = true; 
						GridPoint below = CellGrid.getPositionBelow(move);
						if(below.x<CellGrid.grid.Length)
						{
							CrushCell below_cell = null ;
						
							try{
								below_cell = CellGrid[below.x][below.y].GetComponent<CrushCell>();
							}
							catch
							{
								Debug.Log("FUCK U");
							}
							if(below_cell.empty ==true)
							{
								settled = false;
								move = below;
							}
						}
					}
					if(move!=origin)
					{
						CellGrid[origin.x][origin.y].GetComponent<CrushCell>().empty = true;
						CellGrid[move.x][move.y].GetComponent<CrushCell>().empty = false;
						tile.elementPoint = move;
						tile.transform.SetParent(CellGrid[move.x][move.y].transform);
						float moveTime = tCalc.calcTime(CellGrid[origin.x][origin.y].transform.position,CellGrid[move.x][move.y].transform.position);
						tile.transform.DOLocalMove(new Vector3(0,0,0),moveTime,false);
					}

				}


			}
		}

		Invoke("FillGrid", 0.2f);
	}
	/// <summary>
	/// Despite the name, tiles move toward column 0: every filled cell keeps stepping to
	/// getPositionToLeft while that cell is empty and the column is 0 or above. Scanning y upward
	/// settles the left tiles first, so later tiles see the gaps already closed. Example: a row
	/// [empty, empty, T] slides T from column 2 to column 0.
	/// </summary>
	private void FillEmptyCellToRight()
	{
		for (int x = 0; x < CellGrid.Length; x++)
		{
			for (int y = 0; y < CellGrid[x].elements.Length ; y++)
			{
				CrushCell cell = CellGrid[x][y].GetComponent<CrushCell>();
				if (cell.empty == false) // cell is filled so move it
				{

					CrushCellElement tile =CellGrid[x][y].GetComponentInChildren<CrushCellElement>();
					bool settled = false;
					GridPoint move = new GridPoint(x,y);
					GridPoint origin = new GridPoint(x,y);

					while(!settled)
					{
						settled = true; 
						GridPoint left = CellGrid.getPositionToLeft(move);
						if(left.y>=0)
						{
							CrushCell leftCell = null ;

							try{
								leftCell = CellGrid[left.x][left.y].GetComponent<CrushCell>();
							}
							catch
							{
								Debug.Log("FUCK U");
							}
							if(leftCell.empty ==true)
							{
								settled = false;
								move = left;
							}
						}
					}
					if(move!=origin)
					{
						// Flags are updated before the scan goes on so that later tiles see the
						// new occupancy; the tile is then reparented and tweened to the centre of
						// its new cell.
						CellGrid[origin.x][origin.y].GetComponent<CrushCell>().empty = true;
						CellGrid[move.x][move.y].GetComponent<CrushCell>().empty = false;
						tile.elementPoint = move;
						tile.transform.SetParent(CellGrid[move.x][move.y].transform);
						float moveTime = tCalc.calcTime(CellGrid[origin.x][origin.y].transform.position,CellGrid[move.x][move.y].transform.position);
						tile.transform.DOLocalMove(new Vector3(0,0,0),moveTime,false);
					}

				}


			}
		}

		// Schedules the next refill; FillGrid calls back here while cells stay empty, so the two
		// alternate every 0.2 s until the board is full.
		Invoke("FillGrid", 0.2f);
	}

	/// <summary>
	/// Returns false as soon as any tile has a same-type neighbour, since that pair is a clickable
	/// group; an empty board returns true.
	/// </summary>
	bool NoMoreMoves()
	{
		for(int x=0;x<CellGrid.Length;x++)
		{
			for(int y=0;y<CellGrid[x].elements.Length;y++)
			{
				if(CellGrid[x][y].GetComponentInChildren<CrushCellElement>())
				{
					CrushCellElement tile =CellGrid[x][y].GetComponentInChildren<CrushCellElement>();
					GridPoint[] neighbors = CellGrid.getNeighbors(tile.elementPoint, false);

					for(int m =0;m<neighbors.Length;m++)
					{
						CrushCellElement neighbor = CellGrid[neighbors[m].x][neighbors[m].y].GetComponentInChildren<CrushCellElement>();
						if(neighbor!=null && neighbor.cellIndex()== tile.cellIndex())
						{
							return false;
						}
					}	
				}
			}
		}
		return true;
	}

	public void FillGrid()
	{
		epochIndex++;
		// New tiles always enter in the last column and start 1.8 units to the right of their cell.
		int y = CellGrid[0].elements.Length-1;
		for (int x = 0; x < CellGrid.Length; x++)
		{
			CrushCell cellToFill = CellGrid[x][y];	
			if (cellToFill.empty == true)
			{
				CrushCellElement newTile =Instantiate(CellPrefab);

				newTile.transform.parent = cellToFill.transform;
				newTile.transform.localPosition = new Vector3(1.8f,0f,0);
				newTile.elementPoint = new GridPoint(x,y);
				// Example: epochIndex is 1 for Start's call and 2 for the first Invoke, so only
				// the third and later fills, and only while no last-index tile is on the board,
				// pass true.
				if(!hasBoneOnGrid()&&epochIndex>2)
				{
					newTile.setIndex(true);
				}
				else
				{
					newTile.setIndex(false);
				}
				cellToFill.empty = false;
				// The duration is measured from the tile's start, 1.8 units to the right of the
				// cell.
				float CellTime = tCalc.calcTime(newTile.transform.position,cellToFill.transform.position);
				newTile.transform.DOLocalMove(new Vector3(0,0,0),CellTime,false);
			}
		}
		bool hasEmptyCell=false;
		// Checked after the last column is filled, so gaps deeper in the board still trigger
		// another slide pass.
		foreach(CrushCell cell in CellGrid)
		{
			if (cell.empty ==true)
			{
				hasEmptyCell=true;
			}
		}
		if (hasEmptyCell){	
			FillEmptyCellToRight();
		}
		if(isBonneOnLastColl())
		{
			bonneFound =true;
			TakeBonne();
		}
		// Once the board is full and no bone was taken (the nested fill goes on refilling), a board
		// with no legal move is shuffled once; input stays locked until ShuffleGrid finishes.
		else if(!hasEmptyCell && canClick && NoMoreMoves() && epochIndex>=2)
		{
			Debug.Log("No more moves...mix grid!");
			canClick =false;
			StartCoroutine(ShuffleGrid());
		}
	}
	/// <summary>
	/// A tile whose cellIndex equals its last child index is the collectable tile in this class;
	/// isBonneOnLastColl and ShuffleGrid use the same test.
	/// </summary>
	bool hasBoneOnGrid()
	{
		for (int x = 0; x < CellGrid.Length; x++)
		{
			for (int y = 0; y < CellGrid[x].elements.Length ; y++)
			{
				CrushCell cell = CellGrid[x][y];
				if (cell.empty == false)
				{
					CrushCellElement tile =CellGrid[x][y].GetComponentInChildren<CrushCellElement>();
					if (tile.cellIndex() == tile.children.Length-1)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Scans column 0 for that tile. On a hit, it spawns bonePrefab in its place, detaches and
	/// hides the tile, frees the cell and refills before returning true. It returns false without
	/// scanning while bonneFound is set.
	/// </summary>
	bool isBonneOnLastColl()
	{
		if (bonneFound)
		{
			return false;
		}
		for (int x = 0; x < CellGrid.Length ; x++)
		{
			CrushCell cell = CellGrid[x][0];
			if (cell.empty == false)
			{
				CrushCellElement tile =CellGrid[x][0].GetComponentInChildren<CrushCellElement>();
				if (tile.cellIndex() == tile.children.Length-1)
				{	
					bonne = tile;
					Bone= Instantiate (bonePrefab,tile.transform.position,Quaternion.identity);
					bonne.transform.SetParent(null);
					bonne.gameObject.SetActive(false);
					CellGrid[x][0].empty =true;
					FillGrid();
					return true;
				}
			}
		}
		return false;
	}
	void TakeBonne()
	{
		// The end check runs before the jump, so input locks at once. The jump (height 1.5, one
		// hop, 0.5 s, linear) still plays and clears bonneFound when it lands.
		eatenBones++;
		Collected.setNumber(eatenBones);
		if (eatenBones >= bonesToEat)
		{
			canClick =false;
			StartCoroutine(DoEndGame());
		}
		Bone.transform.DOJump(BonneJumpPosition.position,1.5f,1,.5f).SetEase(Ease.Linear).OnComplete(delegate{
			bonneFound =false;
			Destroy(Bone.gameObject);
			GoodFXClip.Play();
			patrocleEatAnim.Play("patrocle_eating",0,0);}
		);
	}
	/// <summary>
	/// Waits 1.5 s so that the last jump can finish before die(1).
	/// </summary>
	IEnumerator DoEndGame()
	{
		yield return new WaitForSeconds(1.5f);
		
		Debug.Log("END GAME GOOD!");
		die(1);
	}

	/// <summary>
	/// Collects every cell that holds a tile other than the last-index one, then gives each such
	/// tile a cell drawn from that same pool. Because the pool is exactly the cells these tiles
	/// occupy, the empty flags stay valid as long as each cell is drawn once, and the last-index
	/// tile never moves.
	/// </summary>
	IEnumerator ShuffleGrid()
	{
		yield return new WaitForSeconds(.2f);
		List<CrushCell> shuffleCells = new List<CrushCell>();
			foreach(CrushCell cell in CellGrid)
		{
			CrushCellElement checkBone = cell.GetComponentInChildren<CrushCellElement>();
			if (checkBone ==null)
			{
				continue;
			}
			else if (checkBone.cellIndex() == checkBone.children.Length-1)
			{
				continue;
			}
			else
			{
				shuffleCells.Add(cell);
			}
		}
		Randomizer cellRandom = new Randomizer(shuffleCells,false);
		for(int x = 0;x<CellGrid.Length;x++)
		{
			for (int y =0;y<CellGrid[x].elements.Length;y++)
			{

				CrushCellElement cellElement = CellGrid[x][y].GetComponentInChildren<CrushCellElement>();
				if (cellElement != null && cellElement.cellIndex() != cellElement.children.Length-1)
				{	int fallingCellNumber = cellRandom.getRandom(false);
					cellElement.transform.SetParent(shuffleCells[fallingCellNumber].transform);
					cellElement.transform.DOLocalMove(Vector3.zero,.25f,false).SetEase(Ease.Linear);
					// elementPoint is rebuilt from the cell's name, which must read like
					// prefix_x_y; for example, a cell named Cell_3_5 gives x 3 and y 5.
					string [] nameParts = shuffleCells[fallingCellNumber].name.Split('_');
					cellElement.elementPoint.x =System.Convert.ToInt32(nameParts[1]);
					cellElement.elementPoint.y =System.Convert.ToInt32(nameParts[2]);
				}
			}
		}
		// Input reopens 0.5 s later, after the 0.25 s moves have ended.
		yield return new WaitForSeconds(.5f);
		canClick =true;
	}
}
