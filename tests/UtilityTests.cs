/*
 * Covers the small CasualUtilities helpers: the seeded Randomizer, Index2D arithmetic, bounds and
 * equality, the holder-tracking Mutex, StringUtilities and the Direction-to-vector mapping. Each
 * test calls only public members and checks ordinary values alongside edge cases such as
 * single-element, empty or null input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CasualUtilities;
using UnityEngine;
using Xunit;

public class UtilityTests
{
	public UtilityTests() { Host.Reset(); }

	[Fact]
	public void SeededShuffleIsARepeatablePermutation()
	{
		int[] cards = Enumerable.Range(1, 20).ToArray();
		Randomizer.SetSeed(11);
		List<int> first = Randomizer.Randomize(cards).ToList();
		int pick = Randomizer.GetRandomElementFromCollection(cards);
		// Reseeding with 11 must reproduce both the shuffle and the following single pick.
		Randomizer.SetSeed(11);
		Assert.Equal(first, Randomizer.Randomize(cards).ToList());
		Assert.Equal(pick, Randomizer.GetRandomElementFromCollection(cards));
		// Sorting the shuffle gives back 1..20, so it is a permutation; for this seed the order
		// also differs from the input.
		Assert.Equal(cards, first.OrderBy(c => c));
		Assert.NotEqual(cards, first);
	}

	[Fact]
	public void RandomizerEdgeCases()
	{
		int[] one = { 7 };
		// A one-element array comes back as the same instance. An empty array yields the element
		// default, null for strings.
		Assert.Same(one, Randomizer.Randomize(one));
		Assert.Equal(7, Randomizer.GetRandomElementFromCollection(one));
		Assert.Null(Randomizer.GetRandomElementFromCollection(new string[0]));
	}

	[Theory]
	[InlineData(0, 0, true)]
	[InlineData(2, 2, true)]
	[InlineData(3, 1, false)]
	[InlineData(1, -1, false)]
	public void IndexIsInIncludesMinimumsExcludesMaximums(int x, int y, bool inside)
	{
		// Bounds are half-open: 0 and 2 lie inside [0,3), while 3 and -1 fall outside.
		Assert.Equal(inside, new Index2D(x, y).IsIn(0, 3, 0, 3));
	}

	[Fact]
	public void IndexArithmeticAndEquality()
	{
		Index2D a = new Index2D(1, 2), b = new Index2D(3, 5);
		Assert.Equal("(4,7)", (a + b).ToString());
		Assert.Equal("(2,3)", (b - a).ToString());
		Assert.Equal("(3,6)", (a * 3).ToString());
		// Index multiplication is per component: (1*3, 2*5) = (3,10).
		Assert.Equal("(3,10)", (a * b).ToString());
		Assert.True(a.Equals(new Index2D(1, 2)));
		Assert.True(a.Equals((object)new Index2D(1, 2)));
		Assert.False(a.Equals(new Index2D(2, 1)));
		// Both a null Index2D and an unrelated object compare unequal. The HashSet lookup shows
		// hashing agrees with Equals.
		Assert.False(a.Equals((Index2D)null));
		Assert.False(a.Equals("(1,2)"));
		HashSet<Index2D> seen = new HashSet<Index2D> { a };
		Assert.Contains(new Index2D(1, 2), seen);
	}

	[Fact]
	public void MutexStaysLockedWhileAnyHolderRemains()
	{
		Mutex m = new Mutex();
		object a = new object(), b = new object();
		Assert.Equal(0, m.RequireLock(a));
		Assert.Equal(1, m.RequireLock(b));
		// A holder that already has the lock gets 0 again, while passing true adds another lock
		// for a. The release results 2, 1 and 0 match the locks left: b plus a second a, then only
		// b, then none.
		Assert.Equal(0, m.RequireLock(a));
		Assert.Equal(2, m.RequireLock(a, true));
		// The copy, taken while both holders remain, stays locked after the original is fully
		// released.
		Mutex copy = new Mutex(m);
		Assert.Equal(2, m.ReleaseLock(a));
		Assert.Equal(1, m.ReleaseAllLocks(a));
		// The bool conversion follows Locked.
		Assert.True(m ? true : false);
		Assert.Equal(0, m.ReleaseLock(b));
		Assert.False(m.Locked);
		Assert.False(m);
		Assert.True(copy.Locked);
		copy.Free();
		Assert.False(copy ? true : false);
	}

	[Theory]
	[InlineData("hELLO wORLD", "Hello world")]
	[InlineData("x", "X")]
	public void CapitalizeFirstLetter(string input, string expected)
	{
		// Only the first character is upper-cased and the rest are lowered, as in "hELLO wORLD" ->
		// "Hello world".
		Assert.Equal(expected, StringUtilities.CapitalizeFirstLetter(input));
	}

	[Fact]
	public void CapitalizeFirstLetterRejectsEmpty()
	{
		// An empty string throws rather than returning empty.
		Assert.Throws<ArgumentOutOfRangeException>(() => StringUtilities.CapitalizeFirstLetter(""));
	}

	[Theory]
	[InlineData(Direction.Up, 0f, 1f)]
	[InlineData(Direction.Down, 0f, -1f)]
	[InlineData(Direction.Left, -1f, 0f)]
	[InlineData(Direction.Right, 1f, 0f)]
	[InlineData(Direction.Center, 0f, 0f)]
	[InlineData(Direction.None, 0f, 0f)]
	public void DirectionVectors(Direction d, float x, float y)
	{
		// Center and None both map to the zero vector.
		Assert.Equal(new Vector3(x, y, 0f), d.Vector());
	}
}
