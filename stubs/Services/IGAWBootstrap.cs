// Stand-in for the IGAWorks (Adbrix) analytics SDK: the events are only logged.
using UnityEngine;

public static class IGAWBootstrap
{
	public static class IGWManager
	{
		public static void AdbrixFirstChapterClear (int stageNo) { Debug.Log("Adbrix: first chapter clear " + stageNo); }
		public static void AdbrixPurchaseStone (string type, int amount) { Debug.Log("Adbrix: purchase stone " + type + " " + amount); }
	}
}
