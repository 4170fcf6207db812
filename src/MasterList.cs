/*
 * Serializable wrappers that let Unity's serializer store a list of integer lists.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ListContainer
{
	public List<int> values = new List<int>();
}

[System.Serializable]
public class MasterList
{
	public List<ListContainer> values = new List<ListContainer>();
}
