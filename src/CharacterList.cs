using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The character models: character number n is at n-1.
/// </summary>
public class CharacterList : MonoBehaviourSingleton<CharacterList>
{
	[SerializeField] List<GameObject> characterList = new List<GameObject>();

	public List<GameObject> GetList
	{
		get { return characterList; }
	}
}
