/*
 * Each frame, reads the Mono and total memory sizes from Profiler and writes them into the Text
 * component on the same object, in kilobytes and as a used percentage.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public class MemoryDisplay : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		UInt32 monoUsed = Profiler.GetMonoUsedSize();
		UInt32 monoHeap = Profiler.GetMonoHeapSize();
		UInt32 totalUsed = Profiler.GetTotalAllocatedMemory();
		UInt32 totalHeap = Profiler.GetTotalReservedMemory();

		// The kilobyte figures use integer division and are truncated, e.g. 1536500 bytes shows as
		// 1500 kb.
		string str = String.Format(
			"mono:{0}/{1} kb({2:f1}%)\n" +
			"total:{3}/{4} kb({5:f1}%)\n" +
			"",
			monoUsed/1024, monoHeap/1024, 100.0 * monoUsed/monoHeap,
			totalUsed/1024, totalHeap/1024, 100.0 * totalUsed/totalHeap);
			
		gameObject.GetComponent<Text>().text = str;
	}
}
