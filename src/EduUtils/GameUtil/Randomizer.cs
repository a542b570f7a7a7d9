using System.Collections;
using System.Collections.Generic;

namespace EduUtils.GameUtil
{
	// Draws indices without repeating a drawn or blocked one until all are used, then starts over.
	public class RandomizerRules
	{
		// Also starts over without the last drawn index, so no index comes twice in a row.
		public class SemiRandom : RandomizerRules
		{
			protected override void startOver()
			{
				int last = lastBlock;
				base.startOver();
				if (count > 1 && last >= 0)
					addBlock(last);
			}
		}

		protected int count;
		protected int lastBlock = -1;
		HashSet<int> blocks = new HashSet<int>();

		internal void init(int count)
		{
			this.count = count;
		}

		public void addBlock(int index)
		{
			blocks.Add(index);
			lastBlock = index;
		}

		public int getLastBlock()
		{
			return lastBlock;
		}

		public bool hasNumbersLeft()
		{
			for (int i = 0; i < count; i++)
				if (!blocks.Contains(i))
					return true;
			return false;
		}

		public void Reset()
		{
			blocks.Clear();
		}

		protected virtual void startOver()
		{
			Reset();
		}

		internal int next()
		{
			if (!hasNumbersLeft())
				startOver();
			List<int> free = new List<int>();
			for (int i = 0; i < count; i++)
				if (!blocks.Contains(i))
					free.Add(i);
			int pick = free[UnityEngine.Random.Range(0, free.Count)];
			addBlock(pick);
			return pick;
		}
	}

	public class Randomizer
	{
		public RandomizerRules randomRule;
		int min;

		// The flags of the constructor and getRandom change nothing: every draw follows randomRule.
		public Randomizer(ICollection items, bool flag = false) : this(new RandomizerRules(), 0, items.Count)
		{
		}

		Randomizer(RandomizerRules rules, int min, int count)
		{
			randomRule = rules;
			randomRule.init(count);
			this.min = min;
		}

		public static Randomizer CreateRandomizer<R>(ICollection items) where R : RandomizerRules, new()
		{
			return new Randomizer(new R(), 0, items.Count);
		}

		// From min to max, both included.
		public static Randomizer CreateRandomizer<R>(int min, int max) where R : RandomizerRules, new()
		{
			return new Randomizer(new R(), min, max - min + 1);
		}

		public int getRandom(bool flag = false)
		{
			return min + randomRule.next();
		}
	}
}
