/*
 * Exercises the game's helper extensions against a live engine. They cover list add-or-replace by
 * predicate, typed lookups by path under a transform, and a tab group that shows one node's
 * objects and hides the rest. They also cover a fast-match config read from XML that picks a
 * reward by rank. Each test's constructor points the engine runtime at a temp directory first, and
 * the shared Engine collection keeps these tests from running alongside others that use the same
 * runtime.
 */
using System.Collections.Generic;
using System.IO;
using MyExtensionMethod;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ExtensionMethodTests
{
	public ExtensionMethodTests()
	{
		string strDir = Path.Combine(Path.GetTempPath(), "game-tests-ext");
		EngineRuntime.Init(strDir, strDir);
	}

	[Fact]
	public void AddOrPeplaceReplacesTheMatchOrAppends()
	{
		List<Network.stRequestMailsSubInfo> lst = new List<Network.stRequestMailsSubInfo>();
		Network.stRequestMailsSubInfo mail1 = new Network.stRequestMailsSubInfo();
		mail1.unMailID = 1;
		Network.stRequestMailsSubInfo mail2 = new Network.stRequestMailsSubInfo();
		mail2.unMailID = 2;
		Network.stRequestMailsSubInfo mail1Again = new Network.stRequestMailsSubInfo();
		mail1Again.unMailID = 1;

		lst.AddOrPeplace(mail1, n => n.unMailID == mail1.unMailID);
		lst.AddOrPeplace(mail2, n => n.unMailID == mail2.unMailID);
		// This one has the same id as mail1, so it takes mail1's slot at index 0 instead of being
		// appended.
		lst.AddOrPeplace(mail1Again, n => n.unMailID == mail1Again.unMailID);

		Assert.Equal(2, lst.Count);
		Assert.Same(mail1Again, lst[0]);
		Assert.Same(mail2, lst[1]);
	}

	[Fact]
	public void FindByRefGivesTheComponentObjectOrNull()
	{
		GameObject root = new GameObject("Root");
		GameObject child = new GameObject("Num");
		child.transform.parent = new GameObject("Top").transform;
		child.transform.parent.parent = root.transform;
		UILabel label = child.AddComponent<UILabel>();

		UILabel found = null;
		GameObject goFound = null;
		UISprite missing = null;
		Assert.True(root.transform.Find(ref found, "Top/Num"));
		Assert.Same(label, found);
		Assert.True(root.transform.Find(ref goFound, "Top/Num"));
		Assert.Same(child, goFound);
		Assert.False(root.transform.Find(ref missing, "Top/Num"));
		// goFound still holds the child from the find above, so the null check shows that a failed
		// lookup clears the ref.
		Assert.False(root.transform.Find(ref goFound, "Top/None"));
		Assert.Null(goFound);
	}

	[Fact]
	public void ToggledObjectsShowsOnlyTheSelectedTab()
	{
		GameObject tab0 = new GameObject("Tab0"), on0 = new GameObject("On0"), off0 = new GameObject("Off0");
		GameObject tab1 = new GameObject("Tab1"), on1 = new GameObject("On1"), off1 = new GameObject("Off1");
		ToggledObjects<GameObject> toggle = new ToggledObjects<GameObject>();
		toggle.AddToggledNode(tab0, new GameObject[] { on0 }, new GameObject[] { off0 }, false);
		toggle.AddToggledNode(tab1, new GameObject[] { on1 }, new GameObject[] { off1 }, true);

		int nSelected = -1;
		// The node added with true, tab1 at index 1, is the one selected at start. Its on objects
		// show, and so do the other node's off objects.
		toggle.InitState(idx => nSelected = idx);
		Assert.Equal(1, nSelected);
		Assert.True(on1.activeSelf && off0.activeSelf);
		Assert.False(off1.activeSelf || on0.activeSelf);

		toggle.UpdateState(tab0, idx => nSelected = idx);
		Assert.Equal(0, nSelected);
		Assert.True(on0.activeSelf && off1.activeSelf);
		Assert.False(off0.activeSelf || on1.activeSelf);
	}

	[Fact]
	public void FastMatchRewardIsTheBandHoldingTheRank()
	{
		Mono.Xml.SecurityParser parser = new Mono.Xml.SecurityParser();
		parser.LoadXml("<match competitions=\"8\" room_type=\"3\">"
			+ "<reward id=\"1\" rankup=\"1\" rankdowm=\"1\" itemid=\"10\" num=\"5\"/>"
			+ "<reward id=\"2\" rankup=\"4\" rankdowm=\"2\" itemid=\"11\" num=\"2\"/>"
			+ "</match>");
		CXMLFastMatchMatchUnitConfig match = new CXMLFastMatchMatchUnitConfig();
		match.Init(parser.ToXml());

		Assert.Equal(8, match.nCompetitions);
		Assert.Equal(3, match.nRoomType);
		Assert.Equal(10, match.GetAwardByRank(1).nItemID);
		// Reward 2's band runs from rankdowm 2 up to rankup 4, so ranks 3 and 4 fall in it and
		// rank 5 falls in no band.
		Assert.Equal(11, match.GetAwardByRank(3).nItemID);
		Assert.Equal(11, match.GetAwardByRank(4).nItemID);
		Assert.Null(match.GetAwardByRank(5));
	}
}
