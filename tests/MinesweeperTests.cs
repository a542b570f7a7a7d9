/*
 * Plays a minesweeper board from a fresh session each time: revealing every non-bomb cell must
 * give a Result of 1, and clicking a single bomb must give 0.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MinesweeperTests {
	static MinesweeperCell[] Cells() {
		PlayerSession.Start("MinesweeperGameManager");
		return Object.FindObjectsOfType<MinesweeperCell>();
	}

	[Fact]
	public void RevealingEverySafeCellWins() {
		foreach (MinesweeperCell cell in Cells().Where(c => !c.isBomb))
			if (!cell.isReveal) {
				Assert.Null(PlayerSession.Result);
				PlayerSession.Execute("click " + cell.name);
			}
		Assert.Equal(1, PlayerSession.Result);
	}

	[Fact]
	public void ClickingABombLoses() {
		PlayerSession.Execute("click " + Cells().First(c => c.isBomb).name);
		PlayerSession.Execute("wait 2");
		Assert.Equal(0, PlayerSession.Result);
	}
}
